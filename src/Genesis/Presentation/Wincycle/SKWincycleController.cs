/*
 * Adds wild multiplier numbers to the timed win cycle. SetBounsWin and SetBounsWildWithoutWin
 * store one multiplier per wild, and the showing pass walks the reel grid, plays a number
 * animation on each WILD cell and swaps in the sprite for its multiplier. StartWincycle runs that
 * pass after the base start; StopWinCycle hides the win line, frames and shown numbers and clears
 * the stored multipliers. InitWincycleController creates the lists every other method uses, so it
 * must run first.
 */
using Genesis.M4.BusinessLogic;
using Genesis.Presentation;
using Genesis.Presentation.Reels;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Paylines;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Genesis.Presentation.Wincycle
{
	public class SKWincycleController : TimedWinCycleController
	{
		[SerializeField]
		private EVDALIX.Games.I0.SlotWinLine WinLine;

		[SerializeField]
		private string WinFrameAnimationKey;

		[SerializeField]
		private string MultiplierNumberAnimationKey;

		[SerializeField]
		private Sprite[] MultiplierNumbers;

		/// <summary>
		/// Resolved by key in InitWincycleController; left null when the key finds nothing, which
		/// turns off the frames or numbers.
		/// </summary>
		private ReelAimation WinFrameObjects;

		private ReelAimation MultiplierNumberObjects;

		private List<int> lsCurrentWinFromIdx;

		private List<long> lsCurrentMulitiplier;

		private List<int> lsCurrentShowingMultiplierObjects;

		public override void InitWincycleController(ReelSet reelSet, PaylineController payline)
		{
			base.InitWincycleController(reelSet, payline);
			if ((UnityEngine.Object)m_AimatinSet != (UnityEngine.Object)null)
			{
				if ((UnityEngine.Object)m_AimatinSet.GetReelAimationByKey(WinFrameAnimationKey) != (UnityEngine.Object)null)
				{
					WinFrameObjects = m_AimatinSet.GetReelAimationByKey(WinFrameAnimationKey);
				}
				if ((UnityEngine.Object)m_AimatinSet.GetReelAimationByKey(MultiplierNumberAnimationKey) != (UnityEngine.Object)null)
				{
					MultiplierNumberObjects = m_AimatinSet.GetReelAimationByKey(MultiplierNumberAnimationKey);
				}
			}
			lsCurrentWinFromIdx = new List<int>();
			lsCurrentMulitiplier = new List<long>();
			lsCurrentShowingMultiplierObjects = new List<int>();
		}

		/// <summary>
		/// Left empty, so hiding a single line does nothing; hiding happens in StopWinCycle.
		/// </summary>
		public override void HideWin(int nLine)
		{
		}

		public override void StartWincycle()
		{
			base.StartWincycle();
			SetBounsWildShowingList();
		}

		public override void StopWinCycle()
		{
			base.StopWinCycle();
			if ((UnityEngine.Object)null != (UnityEngine.Object)WinLine)
			{
				WinLine.HideWin();
			}
			if (lsCurrentWinFromIdx.Count > 0)
			{
				if ((UnityEngine.Object)WinFrameObjects != (UnityEngine.Object)null)
				{
					for (int i = 0; i < lsCurrentWinFromIdx.Count; i++)
					{
						WinFrameObjects.Hide(lsCurrentWinFromIdx[i]);
					}
				}
			}
			if (lsCurrentShowingMultiplierObjects.Count > 0 && (UnityEngine.Object)MultiplierNumberObjects != (UnityEngine.Object)null)
			{
				for (int j = 0; j < lsCurrentShowingMultiplierObjects.Count; j++)
				{
					MultiplierNumberObjects.Hide(lsCurrentShowingMultiplierObjects[j]);
				}
			}
			// After this, a new StartWincycle shows no numbers until a Set method refills the
			// list.
			lsCurrentMulitiplier.Clear();
		}

		/// <summary>
		/// Replaces the multiplier list and forgets previously shown indices before handing the
		/// wins to SetWins.
		/// </summary>
		public void SetBounsWin(PaylineData[] lineWins, ScatterWin[] scatterWins, long[] WildMultiplers)
		{
			lsCurrentMulitiplier.Clear();
			lsCurrentMulitiplier.AddRange(WildMultiplers);
			lsCurrentShowingMultiplierObjects.Clear();
			SetWins(lineWins, scatterWins);
		}

		public void SetBounsWildWithoutWin(long[] WildMultiplers)
		{
			lsCurrentMulitiplier.Clear();
			lsCurrentMulitiplier.AddRange(WildMultiplers);
			lsCurrentShowingMultiplierObjects.Clear();
			SetBounsWildShowingList();
		}

		/// <summary>
		/// Scans column by column, row by row within each column, and gives the nth WILD found the
		/// nth multiplier, so the list must hold one value per WILD in that order.
		/// </summary>
		private void SetBounsWildShowingList()
		{
			if (lsCurrentMulitiplier.Count > 0)
			{
				if ((UnityEngine.Object)MultiplierNumberObjects != (UnityEngine.Object)null)
				{
					int num = 0;
					for (int i = 0; i < reels.Columns; i++)
					{
						for (int j = 0; j < reels.Rows; j++)
						{
							if (reels.Reels[i].Symbols[j].SymbolName.Equals("WILD"))
							{
								// Flat cell index: on a 3-row grid, column 2 row 1 gives 2 * 3 + 1
								// = 7.
								int num2 = i * reels.Rows + j;
								MultiplierNumberObjects.Play(num2);
								lsCurrentShowingMultiplierObjects.Add(num2);
								GameObject animationObj = MultiplierNumberObjects.GetAnimationObj(num2);
								// Each number object needs a child named spNum; the counter still
								// advances when the sprite is not set, which keeps later wilds on
								// their own multipliers.
								if ((UnityEngine.Object)animationObj != (UnityEngine.Object)null && (UnityEngine.Object)animationObj.transform.Find("spNum").GetComponentInChildren<SpriteRenderer>() != (UnityEngine.Object)null)
								{
									// Multiplier 2 uses MultiplierNumbers[0] and 5 uses [3];
									// values below 2 or past the array's end fall outside it.
									animationObj.transform.Find("spNum").GetComponentInChildren<SpriteRenderer>().sprite = MultiplierNumbers[lsCurrentMulitiplier[num] - 2];
								}
								num++;
							}
						}
					}
				}
			}
		}
	}
}
