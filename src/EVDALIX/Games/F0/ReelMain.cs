/*
 * Coordinates the reel array and the effects drawn above it. StartSpin starts only the first reel
 * and schedules StopSpin after StopTime; each StopSpin or FastStopSpin call stops just the first
 * reel still spinning. In scatter fever, scatter symbols from the result are replaced by pooled
 * copies under extraSymbolRoot, with scatterLine recording the lifted row per reel so
 * ResetScatterFever can show the originals again. The bonus effect follows whichever slot
 * transform ReelChild registers through SetBonusTransform.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine.UI;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.F0
{
	public class ReelMain : MonoBehaviour 
	{
		[SerializeField]
		private ReelChild[] reelChild;

		[SerializeField]
		private GameObject extraSymbolRoot;

		[SerializeField]
		private GameObject bonusSymbolFX;

		private List<Symbol> scatterSymbolList = new List<Symbol>();

		/// <summary>
		/// Row of the lifted scatter for each reel, or -1 when none; sized to the reel array in
		/// Awake.
		/// </summary>
		private int[] scatterLine;

		private Transform bonusTransform;

		private SlotMachine SlotMachine
		{
			get
			{
				return UIBaseLayout<GameMain>.Instance as SlotMachine;
			}
		}

		private SlotDataPool SlotDataPool
		{
			get
			{
				return SlotDataPool.Instance;
			}
		}

		private SlotInfo SlotInfo
		{
			get
			{
				return SlotInfo.Instance;
			}
		}
		public ReelChild[] ReelChild
		{
			get
			{
				return this.reelChild;
			}
		}

		private SlotSound SlotSound
		{
			get
			{
				return SlotSound.Instance;
			}
		}

		private void Awake()
		{
			this.scatterLine = new int[this.reelChild.Length];
			for (int i = 0; i < this.reelChild.Length; i++)
			{
				this.scatterLine[i] = -1;
			}
		}

		public void Reset()
		{
			for (int i = 0; i < this.reelChild.Length; i++)
			{
				this.reelChild[i].Reset();
			}
		}

		public bool IsPlay()
		{
			for (int i = 0; i < this.reelChild.Length; i++)
			{
				if (this.reelChild[i].IsPlay())
				{
					return true;
				}
			}
			return false;
		}

		public void StartSpin()
		{
			this.reelChild[0].StartSpin();
			base.Invoke("StopSpin", this.SlotMachine.StopTime);
		}

		/// <summary>
		/// Stops at most one reel per call, the lowest-indexed one in State 1, and cancels the
		/// scheduled call so it does not fire again.
		/// </summary>
		public void StopSpin()
		{
			for (int i = 0; i < this.reelChild.Length; i++)
			{
				if (this.reelChild[i].IsSpin)
				{
					this.reelChild[i].StopSpin();
					break;
				}
			}
			base.CancelInvoke("StopSpin");
		}

		/// <summary>
		/// Every reel, stopped or not, is set to speed 10, then only the first spinning reel
		/// receives StopSpin.
		/// </summary>
		public void FastStopSpin()
		{
			bool isSpin = true;
			for (int i = 0; i < this.reelChild.Length; i++)
			{
				this.reelChild[i].SetReelSpeed(10f);
				if (isSpin)
				{
					if (this.reelChild[i].IsSpin)
					{
						this.reelChild[i].StopSpin();
						isSpin = false;
					}
				}
			}
			base.CancelInvoke("StopSpin");
		}

		/// <summary>
		/// Scans reels 0 to reelIndex-1 with no recorded scatter, so reelIndex 3 scans reels 0, 1
		/// and 2. Each row holding id 9 is lifted: a pooled Symbol is moved to that slot's position
		/// under extraSymbolRoot and the reel's own slot is hidden with ActiveSymbol(false).
		/// </summary>
		public void SetScatterFever(int reelIndex)
		{
			int symbol = 9;
			bool isPlaySound = false;
			for (int i = 0; i < reelIndex; i++)
			{
				if (this.scatterLine[i] == -1)
				{
					for (int j = 0; j < this.SlotMachine.RowCount; j++)
					{
						int num = this.SlotInfo.ResultSymbols[j, i];
						if (num == symbol)
						{
							this.scatterLine[i] = j;
							isPlaySound = true;
							Symbol scatter = this.SlotDataPool.GetSymbol(symbol);
							if (scatter)
							{
								Transform targetSymbol = this.SlotDataPool.GetSymbolRoot(j, i);
								if (!(targetSymbol == null))
								{
									scatter.gameObject.transform.SetParent(this.extraSymbolRoot.transform);
									scatter.gameObject.transform.position = targetSymbol.position;
									scatter.gameObject.transform.localScale = Vector3.one;
									CommonTools.SetActive(scatter, true);
									this.scatterSymbolList.Add(scatter);
									// The first two lifted scatters play Fever1 and later ones
									// Fever2; when exactly three are held, all three switch to
									// Fever2.
									if (this.scatterSymbolList.Count <= 2)
									{
										scatter.SetAnimation(Symbol.AnimationType.Fever1);
									}
									else
									{
										scatter.SetAnimation(Symbol.AnimationType.Fever2);
									}
									this.SlotMachine.ActiveSymbol(false, j, i);
								}
							}
						}
					}
				}
			}
			if (isPlaySound)
			{
				this.SlotSound.PlaySound(SoundName.FEVER_REELSTOP);
			}
			if (this.scatterSymbolList.Count == 3)
			{
				for (int k = 0; k < this.scatterSymbolList.Count; k++)
				{
					this.scatterSymbolList[k].SetAnimation(Symbol.AnimationType.Fever2);
				}
			}
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// Reverses SetScatterFever: shows each hidden slot again, returns the pooled copies and
		/// resets every entry to -1. It walks ReelCount entries, so scatterLine, sized from
		/// reelChild, must be at least that long.
		/// </summary>
		public void ResetScatterFever()
		{
			for (int i = 0; i < this.SlotMachine.ReelCount; i++)
			{
				int line = this.scatterLine[i];
				if (line >= 0)
				{
					this.SlotMachine.ActiveSymbol(true, line, i);
				}
				this.scatterLine[i] = -1;
			}
			foreach (Symbol symbol in this.scatterSymbolList)
			{
				this.SlotDataPool.SetFreeSymbol(symbol);
			}
			this.scatterSymbolList.Clear();
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// An EventReelIndex outside the reel array is logged as a warning and ignored.
		/// </summary>
		public void SetEventFever()
		{
			if (this.SlotMachine.EventReelIndex >= this.reelChild.Length || this.SlotMachine.EventReelIndex < 0)
			{
				CommonTools.LogWarning(MethodBase.GetCurrentMethod().Name, this.SlotMachine.EventReelIndex.ToString());
				return;
			}
			this.reelChild[this.SlotMachine.EventReelIndex].SetEventFever();
			CommonTools.Log(MethodBase.GetCurrentMethod().Name, "...");
		}

		/// <summary>
		/// Shows the event slot again, then either writes the result sprites into every reel or,
		/// for LongWild, turns on the long wild of each reel named by a ResultBonus Y.
		/// </summary>
		public void SetEventSymbols()
		{
			this.SlotMachine.ActiveSymbol(true, this.SlotMachine.EventRowIndex, this.SlotMachine.EventReelIndex);
			if (this.SlotMachine.EventType != EventType.LongWild)
			{
				this.SetResultSymbols();
			}
			else
			{
				for (int i = 0; i < this.SlotInfo.ResultBonus.Count; i++)
				{
					int num = this.SlotInfo.ResultBonus[i].Y;
					this.reelChild[num].ActiveLongWild(true);
				}
			}
		}

		/// <summary>
		/// Writes ResultSymbols into the middle band, index row + RowCount, of every reel; ids with
		/// no SymbolData are skipped. Only sprites and sizes change, not ReelChild's id array.
		/// </summary>
		public void SetResultSymbols()
		{
			for (int i = 0; i < this.SlotMachine.ReelCount; i++)
			{
				for (int j = 0; j < this.SlotMachine.RowCount; j++)
				{
					int symbolId = this.SlotInfo.ResultSymbols[j, i];
					SymbolData symbolData = this.SlotDataPool.GetSymbolData(symbolId);
					if (symbolData != null)
					{
						int num = j + this.SlotMachine.RowCount;
						Image image = this.reelChild[i].Symbols[num];
						image.sprite = symbolData.sprite;
						image.rectTransform.sizeDelta = new Vector2(symbolData.sprite.rect.width, symbolData.sprite.rect.height);
					}
				}
			}
		}

		/// <summary>
		/// Without bonusSymbolFX nothing is stored. A non-null transform moves the effect there,
		/// shows it and repeats UpdateBonusFX every 0.01 seconds; null cancels the repeat only if
		/// the effect is active, then hides it.
		/// </summary>
		public void SetBonusTransform(Transform transform)
		{
			if (this.bonusSymbolFX == null)
			{
				return;
			}
			this.bonusTransform = transform;
			if (this.bonusTransform)
			{
				this.bonusSymbolFX.transform.position = this.bonusTransform.position;
				CommonTools.SetActive(this.bonusSymbolFX, true);
				base.InvokeRepeating("UpdateBonusFX", 0f, 0.01f);
			}
			else
			{
				if (this.bonusSymbolFX.activeSelf)
				{
					base.CancelInvoke("UpdateBonusFX");
				}
				CommonTools.SetActive(this.bonusSymbolFX, false);
			}
		}

		private void UpdateBonusFX()
		{
			if (this.bonusTransform != null)
			{
				this.bonusSymbolFX.transform.position = this.bonusTransform.position;
			}
		}
	}
}
