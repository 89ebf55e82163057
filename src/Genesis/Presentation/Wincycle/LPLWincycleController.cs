/*
 * Plays win presentations for a slot game: per payline or per symbol set, it plays the winning
 * symbols and dims the rest, showing the prize through an optional win line. The bonus status, the
 * pot-of-gold flag and a list of locked wild cells change how non-winning cells are drawn. Wild
 * transitions run one cell at a time and add each cell to the locked list, which StopWinCycle
 * redraws and ClearLockWild empties. Pot-of-gold and scatter sequences raise EvBonusComplete and
 * ScatterPlayFinish when done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.ReelAimationSet;
using Genesis.Presentation.Symbols.GAF;
using EVDALIX.Games.I0.I005;
using System;

namespace Genesis.Presentation.Wincycle
{
	/// <summary>
	/// plays wincycle fo I0-I005
	/// </summary>
	public class LPLWincycleController : TimedWinCycleController
	{
		[SerializeField]
		private EVDALIX.Games.I0.SlotWinLine WinLine;

		public System.EventHandler<EventArgs> EvBonusComplete;

		public System.EventHandler<EventArgs> ScatterPlayFinish;

		public System.EventHandler<EventArgs> EvWildTransitionComplete;

		/// <summary>
		/// Cells still waiting for their wild transition, consumed from the front.
		/// </summary>
		private List<int> m_listWildIndecies = new List<int>();

		/// <summary>
		/// Cells turned into locked wilds, indexed as reel * Rows + row; for example with three
		/// rows, reel 2 row 1 is cell 7.
		/// </summary>
		private List<int> m_listLockWild = new List<int>();

		int nCurrentNumSymbols;

		/// <summary>
		/// The number of scatter movies started by ShowScatterFeature and the number finished;
		/// ScatterPlayFinish fires when the two match.
		/// </summary>
		int totalScatterShowCount;

		int currentScatterShowCount;

		public LPLWincycleController() {

		}

		public ReelAimationSetGenerator ReelAnimationSet
		{
			get
			{
				return this.m_AimatinSet;
			}
		}

		private E_BonusStatus eBonusStatus;

		public void SetBonusStatus(E_BonusStatus bonusStatus)
		{
			this.eBonusStatus = bonusStatus;
		}

		/// <summary>
		/// Set by ShowPotOfGold and cleared only by ClearPotOfGoldFlag; it changes how both ShowWin
		/// overloads treat non-winning cells.
		/// </summary>
		public bool IsTriggeredPotOfGold { get; private set; }

		public override void ShowWin(int nLine, int nNumSymbols, long nPrize, bool bPlayAudio, bool IsRightToLeft)
		{
			this.nCurrentNumSymbols = nNumSymbols;
			int count = 0;
			// Payline positions are (row, reel) pairs consumed in order as the loop walks reels
			// then rows, so they must be listed in that order; only the first nNumSymbols
			// positions play.
			KeyValuePair<int, int> key = this.paylineCntrl.Paylines[nLine].ReelPositions[count];
			// 여기서 심볼 액션을 시작 해 준다.
			for (int reelIndex = 0; reelIndex < this.reels.Reels.Count; reelIndex++)
			{
				for (int symbolIndex = 0; symbolIndex < this.reels.Reels[reelIndex].Symbols.Count; symbolIndex++)
				{
					var symbol = this.reels.Reels[reelIndex].Symbols[symbolIndex];
					int wildTestIndex = reelIndex * this.reels.Rows + symbolIndex;

					if (key.Value == reelIndex && key.Key == symbolIndex && nNumSymbols > count)
					{
						// A locked wild on the line plays its wild overlay and hides the lose
						// overlay instead of playing the symbol itself.
						if (this.eBonusStatus == E_BonusStatus.eFreespin && m_listLockWild.Contains(wildTestIndex))
						{
							ReelAimation hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureWild");
							hideAimation.Play(wildTestIndex);

							hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureLoseWild");
							hideAimation.Hide(wildTestIndex);
						}
						else
						{
							symbol.Play(false);
						}
						count++;
						if(count<this.paylineCntrl.Paylines[nLine].ReelPositions.Count)
						{
							key = this.paylineCntrl.Paylines[nLine].ReelPositions[count];
						}
					}
					else
					{
						// In rainbow status, non-winning cells other than POT_OF_GOLD and RAINBOW
						// are dimmed, and the rest of the branch is skipped.
						if (this.eBonusStatus == E_BonusStatus.eRainbow)
						{
							switch (symbol.SymbolName)
							{
								case "POT_OF_GOLD":
								case "RAINBOW":
									break;

								default:
									symbol.Lose(true);
									break;
							}

							continue;
						}
						else {
							if(this.eBonusStatus == E_BonusStatus.eFreespin)
							{
								// Off the line, a locked wild shows the lose overlay and hides the
								// wild overlay rather than dimming the symbol beneath.
								if (m_listLockWild.Contains(wildTestIndex))
								{
									ReelAimation hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureLoseWild");
									hideAimation.Show(wildTestIndex);

									hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureWild");
									hideAimation.Hide(wildTestIndex);
									continue;

								}
							}

						}


						if (this.IsTriggeredPotOfGold) {
							if (symbol.SymbolName.Equals("POT_OF_GOLD") || symbol.SymbolName.Equals("RAINBOW"))
							{
								// After a pot of gold, these symbols get Lose(false) rather than
								// Lose(true).
								symbol.Lose(false);
								continue;
							}
						}


						symbol.Lose(true);

					}
				}
			}

			this.paylineCntrl.ShowLine(nLine);



            // The prize and the payline sound appear only when a win line is assigned.
            if (null != this.WinLine)
            {
				this.WinLine.ShowWin(nPrize);
				Audio.AudioManager audio = Genesis.Audio.AudioManager.Get();
				if(null != audio)
				{
					audio.Play("Win.Payline.1");
				}
            }
        }

        /// <summary>
        /// 승리 심볼들의 위치 정보를 이용해서 승리 연출을 한다.
        /// </summary>
        /// <param name="ieSymbols">승리 심볼들에 대한 행과 열의 정보</param>
        /// <param name="nPrize">승리 상금</param>
        public override void ShowWin(IEnumerable<KeyValuePair<int, int>> ieSymbols, long nPrize, bool bPlayAudio)
		{
			for (int nReelIndex = 0; nReelIndex < this.reels.Reels.Count; nReelIndex++)
			{
				for (int nSymbolIndex = 0; nSymbolIndex < reels.Reels[nReelIndex].Symbols.Count; nSymbolIndex++)
				{
					Symbol symbol = reels.Reels[nReelIndex].Symbols[nSymbolIndex];
					bool bLose = true;
					// Each pair is (row, reel); a cell plays if any pair matches it.
					foreach (KeyValuePair<int, int> kvp in ieSymbols)
					{
						if (kvp.Value == nReelIndex)
						{
							if (kvp.Key == nSymbolIndex)
							{
								bLose = false;
								symbol.Play(false);
								break;
							}
						}
					}
					// While the pot-of-gold flag is set, non-winning cells are left as they are.
					if (bLose && ! this.IsTriggeredPotOfGold)
					{
						if (!symbol.SymbolName.Equals("POT_OF_GOLD") || !symbol.SymbolName.Equals("RAINBOW")) {
							symbol.Lose(true);
						}
					}
				}
			}

            //승리금액 보여주기
            if (null != this.WinLine)
            {
                this.WinLine.ShowWin(nPrize);
            }

			
        }

		/// <summary>
		/// 승리심볼들 연출 정지 
		/// </summary>
		/// <param name="ieSymbols">심볼 인트라이터블 형 주머니</param>
		public override void HideWin(IEnumerable<KeyValuePair<int, int>> ieSymbols)
		{
			base.HideWin(ieSymbols);
			if (null != this.WinLine)
			{
				this.WinLine.HideWin();
			}
		}

		/// <summary>
		/// WinCycle 중지
		/// </summary>
		public override void StopWinCycle()
		{
			base.StopWinCycle();
			if (null != this.WinLine)
			{
				this.WinLine.HideWin();
			}

			// After the base stop, every lose overlay is hidden and every locked wild gets its
			// wild overlay back, so locked wilds stay visible between cycles.
			ReelAimation hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureLoseWild");
			hideAimation.HideAll();

			for(int i = 0; i < m_listLockWild.Count; ++i) {
				hideAimation = m_AimatinSet.GetReelAimationByKey("FeatureWild");
				hideAimation.Show(m_listLockWild[i]);
			}
		}

		public IEnumerator ShowPotOfGold(LPLPotOfGoldInfo[] potOfGoldInfos)
		{
			// 팟오브골드가 생겼을 경우 WinCycle을 돌릴때에 POT_OF_GOLD와 RAINBOW 심볼은 손대지 않고 Lose만 시킨다.

			// 팟오브골드 발동했으니 플래그 먼저 세팅
			this.IsTriggeredPotOfGold = true;

			var aimation = m_AimatinSet.GetReelAimationByKey("Rainbow");

			// 팟오브골드 발동 WinEffect
			this.HighlightSpecialSymbols(new string[]{"RAINBOW", "POT_OF_GOLD"});

			for(int i=0; i<potOfGoldInfos.Length; i++)
			{
				// Example: with five columns, iRow 1 and iColumn 2 give index 1 * 3 + 2 = 5; iRow
				// is also used as the reel index below.
				int index = potOfGoldInfos[i].iRow * (this.reels.Columns - 2) + potOfGoldInfos[i].iColumn;
				if(aimation != null)
					aimation.Play(index);

				var symbol = (LPLGAFSymbol)this.reels.Reels[potOfGoldInfos[i].iRow].Symbols[potOfGoldInfos[i].iColumn];
				symbol.Play(false, potOfGoldInfos[i].lPrize);

				// Each cell starts 0.3 seconds after the previous one; three cells take 0.9
				// seconds, plus the 0.5-second pause before the overlays are hidden and
				// EvBonusComplete is raised.
				yield return new WaitForSeconds(0.3f);
			}

			yield return new WaitForSeconds(0.5f);

			for(int i=0; i<potOfGoldInfos.Length; i++)
			{
				int index = potOfGoldInfos[i].iRow * (this.reels.Columns - 2) + potOfGoldInfos[i].iColumn;
				if(aimation != null)
					aimation.Hide(index);
			}

			this.OnBonusComplete();
		}

		/// <summary>
		/// Win cycles keep the pot-of-gold handling until this is called.
		/// </summary>
		public void ClearPotOfGoldFlag()
		{
			this.IsTriggeredPotOfGold = false;
		}

		/// <summary>
		/// Plays the symbols on the reels whose names are given and dims every other symbol.
		/// </summary>
		public void HighlightSpecialSymbols(string[] symbolNames)
		{
			foreach (var reel in this.reels.Reels)
			{
				foreach (Symbol symbol in reel.Symbols)
				{
					if (Array.IndexOf(symbolNames, symbol.SymbolName) >= 0)
					{
						symbol.Play(false);
					}
					else
					{
						symbol.Lose(true);
					}
				}
			}
		}

		/// <summary>
		/// Plays the win movie of each scatter given; ScatterPlayFinish is raised once all of them
		/// have finished. The scatters are put in the respin state, the one in which they report
		/// their movie's end.
		/// </summary>
		public void ShowScatterFeature(IList<LPLScatterInfo> scatterInfos)
		{
			// A null or empty list returns at once, and ScatterPlayFinish is then not raised.
			if (!this.IsLegalScatterInfo(scatterInfos))
			{
				return;
			}

			// The counters are reset before any movie starts, so finish events from this call are
			// counted against this total.
			this.totalScatterShowCount = scatterInfos.Count;
			this.currentScatterShowCount = 0;
			for (int i = 0; i < scatterInfos.Count; i++)
			{
				LPLGAFSymbol symbol = (LPLGAFSymbol)this.reels.Reels[scatterInfos[i].reelIndex].Symbols[scatterInfos[i].rowIndex];
				symbol.IsRespin = true;
				symbol.SpecialSymbolWinMovieFinish += OnSpecialSymbolWinMovieFinish;
				symbol.Play(false);
			}
		}

		void OnSpecialSymbolWinMovieFinish(object sender, EventArgs e)
		{
			LPLGAFSymbol symbol = sender as LPLGAFSymbol;
			// Each symbol unsubscribes itself, so a later ShowScatterFeature does not count it
			// twice.
			symbol.SpecialSymbolWinMovieFinish -= OnSpecialSymbolWinMovieFinish;

			this.currentScatterShowCount++;
			if (this.totalScatterShowCount == this.currentScatterShowCount)
			{
				if (this.ScatterPlayFinish != null)
				{
					this.ScatterPlayFinish(this, EventArgs.Empty);
				}
			}
		}

		private bool IsLegalScatterInfo(IList<LPLScatterInfo> scatterInfos)
		{
			if (scatterInfos == null)
				return false;
			
			return scatterInfos.Count>0;
		}

		private void OnBonusComplete()
		{
			System.EventHandler<EventArgs> evBonusComplete = this.EvBonusComplete;

			if (evBonusComplete == null)
			{
				return;
			}

			evBonusComplete(this, EventArgs.Empty);
		}

		public void TransitionToWIld(List<int> wildList)
		{
			// The new list replaces any pending cells, and the transitions then play one at a time
			// in list order.
			this.m_listWildIndecies.Clear();

			m_listWildIndecies.AddRange(wildList);
			this.StartWildTranstion();
		}

		private void StartWildTranstion()
		{
			var aimation = m_AimatinSet.GetReelAimationByKey("TransitionToWild");
			// The handler is attached for each cell and detached when that cell completes, so it
			// runs once per cell.
			aimation.OnAnimationComplete += TransitionToWildComplete;
			aimation.Play(m_listWildIndecies[0]);
		}

		private void TransitionToWildComplete(object sender, EventArgs e)
		{
			ReelAimation aimation = sender as ReelAimation;
			int index = m_listWildIndecies[0];
			m_listWildIndecies.RemoveAt(0);

			// A cell that is already locked is not added twice.
			if (!m_listLockWild.Contains(index))
			{
				m_listLockWild.Add(index);
			}

			aimation.OnAnimationComplete -= TransitionToWildComplete;
			// The transition overlay is swapped for the locked-wild overlay on the same cell.
			aimation.Hide(index);

			aimation = m_AimatinSet.GetReelAimationByKey("FeatureWild");
			aimation.Show(index);

			if (m_listWildIndecies.Count > 0)
			{
				StartWildTranstion();
			}
			else
			{
				// Raised only after the last queued cell completes.
				System.EventHandler<EventArgs> evWildComplete = this.EvWildTransitionComplete;

				if (evWildComplete == null)
				{
					return;
				}

				evWildComplete(this, EventArgs.Empty);
			}
		}

		public void ClearLockWild()
		{
			// Empties the locked list and hides both wild overlays on every cell, undoing what the
			// transitions and StopWinCycle show.
			m_listLockWild.Clear();

			ReelAimation aimation = m_AimatinSet.GetReelAimationByKey("FeatureWild");
			aimation.HideAll();
			aimation = m_AimatinSet.GetReelAimationByKey("FeatureLoseWild");
			aimation.HideAll();
		}
	}
}
