/*
 * Runs the win presentation after a spin. At Start it builds one hidden LineMade per line rule,
 * plus a separate one used in the free-spin start state. StartLineMade reads SlotInfo.ResultRank,
 * moves pooled symbols onto symbolMadeRoot over their reel slots, fires reel animators and
 * activates LineMade items, branching on SlotMachine.FreeSpinState. Placed symbols are cached by
 * slot key in madeSymbolList, and the LineMade items in use are listed in activeLineMadeList.
 * Completion is chained through LineMade events into ReadyToSpin, the free-spin bonus effects or
 * OnLinkedEndEvent. Reset hands the cached symbols back to the pool, so the next spin cannot reuse
 * last spin's objects.
 */
using EVDALIX.Tools;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace EVDALIX.Games.H0
{
	public class LineMadeMain : LinkedEventBase
	{
		// Events
		[SerializeField] private UnityEvent linkedFreeSpinStartEvent;
		[SerializeField] private UnityEvent linkedFreeSpinMadeEvent;
		[SerializeField] private UnityEvent linkedFreeEndEvent;

		// Field
		[SerializeField] private GameObject lineMadeRoot;
		[SerializeField] private GameObject symbolMadeRoot;
		[SerializeField] private FreeSpinBonusFX[] freeSpinBonusFX;

		[SerializeField] private LineMade lineMade;
		[SerializeField] private Animator[] reelMadeAnimator;

		[SerializeField] private TotalWin totalWin;

		/// <summary>
		/// lineMadeList is indexed by line rule number, so rank.lineRule picks its item directly.
		/// </summary>
		LineMade[] lineMadeList = null;
		LineMade scatterMadeList = null;

		/// <summary>
		/// Keys are row + reel * RowCount, one per grid slot. With RowCount 3, reel 2 row 1 gives
		/// key 7.
		/// </summary>
		Dictionary<int, Symbol> madeSymbolList = new Dictionary<int, Symbol>();
		List<LineMade> activeLineMadeList = new List<LineMade>();

		// Properties
		SlotMachine SlotMachine { get { return GameMain.Instance as SlotMachine; } }
		SlotDataPool SlotDataPool { get { return SlotDataPool.Instance; } }
		SlotInfo SlotInfo { get { return SlotInfo.Instance; } }
		SlotSound SlotSound { get { return SlotSound.Instance; } }

		/// <summary>
		/// 라인 메이드 UI를 셋업합니다.
		/// </summary>
		void Start()
		{
			SetupUI();
		}

		/// <summary>
		/// 라인 메이드 UI
		/// </summary>
		void SetupUI()
		{
			// Creates one LineMade per entry of SlotInfo.LineRule, so this must run before any
			// rank is looked up in lineMadeList.
			int len = SlotInfo.LineRule.Length;

			lineMadeList = new LineMade[len];
			for (int i = 0; i < len; i++)
			{
				var lineRule = SlotInfo.LineRule[i];

				lineMadeList[i] = Instantiate(this.lineMade);
				lineMadeList[i].transform.SetParent(lineMadeRoot.transform);
				lineMadeList[i].transform.localScale = Vector3.one;
				lineMadeList[i].transform.localPosition = Vector3.zero;

				lineMadeList[i].SetLineRule(lineRule);
				CommonTools.SetActive(lineMadeList[i], false);
			}

			// This extra item gets no line rule and is shown only in the FreeSpinState.Start
			// branch of StartLineMade.
			scatterMadeList = Instantiate(this.lineMade);
			scatterMadeList.transform.SetParent(lineMadeRoot.transform);
			scatterMadeList.transform.localScale = Vector3.zero;
			scatterMadeList.transform.localPosition = Vector3.zero;
			CommonTools.SetActive(scatterMadeList, false);

			madeSymbolList.Clear();
		}

		/// <summary>
		/// 메이드된 심불을 셋업합니다.
		/// </summary>
		List<Symbol> SetupMadeSymbols(RankInfo rank)
		{
			// rank.symbol holds one entry per reel, and 0 means that reel takes no part in the
			// win. lineRule.index[i] gives the row this line crosses on reel i.
			LineRule lineRule = SlotInfo.LineRule[rank.lineRule];
			List<Symbol> symbols = new List<Symbol>();

			for (int i = 0; i < rank.symbol.Length; i++)
			{
				if (rank.symbol[i] == 0)
					continue;

				int row = lineRule.index[i];
				// For example, with RowCount 3, a line crossing row 2 on reel 1 gives key 2 + 1 *
				// 3 = 5.
				int key = row + (i * this.SlotMachine.RowCount);

				// A slot shared by several winning lines is placed once, and the same Symbol is
				// returned for each of them.
				if (madeSymbolList.ContainsKey(key))
				{
					symbols.Add(madeSymbolList[key]);
					continue;
				}

				// 릴롤리스트 인덱스는 +1
				int reelType = (int)this.SlotMachine.ReelMain.ReelChild[i + 1].ReelType;
				// Uses the reel's own type together with the rank's symbol number, so the pooled
				// symbol matches that reel's art.
				int symbolNum = rank.symbol[i];

				Symbol symbol = this.SlotDataPool.GetSymbol(reelType, symbolNum);
				if (symbol)
				{
					Transform root = this.SlotDataPool.GetSymbolRoot(row, i);
					// If the slot has no root, the slot is skipped and the symbol is neither
					// placed nor cached.
					if (root == null)
						continue;

					symbol.gameObject.transform.SetParent(symbolMadeRoot.transform);
					symbol.gameObject.transform.position = root.position;
					symbol.gameObject.transform.localScale = Vector3.one;
					// Stored 1-based, matching the ReelChild offset used above.
					symbol.ReelIndex = i + 1;

					madeSymbolList.Add(key, symbol);
					symbols.Add(madeSymbolList[key]);
				}
			}

			return symbols;
		}

		/// <summary>
		/// 스킷터로 된 심볼을 셋업합니다.
		/// </summary>
		List<Symbol> SetupScatterSymbols()
		{
			// Walks the whole grid and keeps only cells whose result equals the Scatter value. It
			// draws symbols from the FreeSpin reel type.
			List<Symbol> symbols = new List<Symbol>();
			int check_count = (int)KindOfSymbol.Scatter;

			for (int reel = 0; reel < this.SlotMachine.ReelCount; reel++)
			{
				for (int row = 0; row < this.SlotMachine.RowCount; row++)
				{
					int key = row + (reel * this.SlotMachine.RowCount);

					int symbolNum = this.SlotInfo.ResultSymbols[row, reel];
					if (symbolNum != check_count)
						continue;

					Symbol symbol = this.SlotDataPool.GetSymbol((int)ReelType.FreeSpin, symbolNum);
					if (symbol)
					{
						Transform root = this.SlotDataPool.GetSymbolRoot(row, reel);
						if (root == null)
							continue;

						symbol.gameObject.transform.SetParent(symbolMadeRoot.transform);
						symbol.gameObject.transform.position = root.position;
						symbol.gameObject.transform.localScale = Vector3.one;

						madeSymbolList.Add(key, symbol);
						symbols.Add(madeSymbolList[key]);
					}						
				}
			}

			return symbols;
		}

		/// <summary>
		/// Checks only row 2 of reels 1 through ReelCount - 1; reel 0 is never examined.
		/// </summary>
		bool IsFreeSpinBonusFX()
		{
			for (int reel = 1; reel < this.SlotMachine.ReelCount; reel++)
			{
				if (SlotInfo.ResultSymbols[2, reel] == (int)KindOfFreeSymbol.Scatter)
					return true;
			}

			return false;
		}

		/// <summary>
		/// 프리 스핀 보너스
		/// </summary>
		void SetupFreeSpinBonusFX()
		{
			// cnt counts matching reels and staggers their effects, giving delays of 0, 0.2 and
			// 0.4 seconds for the first three. Matches beyond freeSpinBonusFX.Length still add to
			// the count but get no effect.
			int cnt = 0;
			for (int i = 1; i < this.SlotMachine.ReelCount; i++)
			{
				if (SlotInfo.ResultSymbols[2, i] != (int)KindOfFreeSymbol.Scatter)
					continue;

				Transform trans = this.SlotDataPool.GetSymbolRoot(2, i - 1);
				if (freeSpinBonusFX.Length > cnt)
					freeSpinBonusFX[cnt].Setup(trans.position, 0.2f * cnt);

				cnt++;
			}
		}

		/// <summary>
		/// IDLE 상태로 바꾸시 위해 Delay 시킵니다.
		/// </summary>
		IEnumerator DelayReadyToSpin(float delay)
		{
			yield return new WaitForSeconds(delay);
			// Returns the machine to its ready state once the wait has passed.
			this.SlotMachine.ReadyToSpin();
		}

		/// <summary>
		/// 라인 메이드
		/// </summary>
		IEnumerator DelayFreeSpinResultEvent(float delay)
		{
			yield return new WaitForSeconds(delay);
			// Shows the accumulated free-spin reward on the total-win panel before raising the
			// free-spin end event.
			this.totalWin.SetupUI(this.SlotMachine.FreeSpinReward, 1);
			this.linkedFreeEndEvent.Invoke();
		}

		/// <summary>
		/// 심볼 메이드를 초기화 합니다.
		/// </summary>
		void ResetMadeSymbols()
		{
			// make 된 심볼을 비활성화 하고 객체를 풀에 반납합니다.
			foreach (var symbol in madeSymbolList)
				this.SlotDataPool.SetFreeSymbol(symbol.Value);

			// Clearing the cache matters because SetupMadeSymbols would otherwise return last
			// spin's objects for matching keys.
			madeSymbolList.Clear();
		}

		/// <summary>
		/// 모든 라인 메이드를 리셋합니다.
		/// </summary>
		void ResetLineMade()
		{
			// Animators whose objects are inactive are left alone. The rest get the Idle trigger
			// and are then disabled until SetReelMadeFX enables them again.
			for (int i = 0; i < reelMadeAnimator.Length; i++)
			{
				if (!reelMadeAnimator[i].gameObject.activeSelf)
					continue;

				reelMadeAnimator[i].SetTrigger("Idle");
				reelMadeAnimator[i].enabled = false;
			}

			// Reset List Item
			for (int i = 0; i < activeLineMadeList.Count; i++)
				activeLineMadeList[i].Reset();

			activeLineMadeList.Clear();
		}

		/// <summary>
		/// Reset
		/// </summary>
		public void Reset()
		{
			// Resets the scatter item, the line items and their animators, and then returns the
			// symbols to the pool.
			this.scatterMadeList.Reset();
			ResetLineMade();
			ResetMadeSymbols();
		}

		/// <summary>
		/// 심볼별 릴 메이드 이펙트를 설정합니다.
		/// </summary>
		void SetReelMadeFX(RankInfo rank)
		{
			// Index 0 is a shared animator that fires for any winning reel, while index i + 1
			// belongs to reel i. The array therefore needs at least rank.symbol.Length + 1
			// entries.
			for (int i = 0; i < rank.symbol.Length; i++)
			{
				if (rank.symbol[i] != 0)
				{
					if (reelMadeAnimator[0].gameObject.activeSelf)
					{
						reelMadeAnimator[0].enabled = true;
						reelMadeAnimator[0].SetTrigger("Made");
					}

					reelMadeAnimator[i + 1].enabled = true;
					reelMadeAnimator[i + 1].SetTrigger("Made");
				}
			}
		}

		/// <summary>
		/// 라인 메이드 시작
		/// </summary>
		public void StartLineMade()
		{
			LineMade lineMade = null;
			RankInfo rank = null;

			base.OnLinkedStartEvent();

			FreeSpinState state = this.SlotMachine.FreeSpinState;
			// Every rank in this state is shown on the single scatterMadeList item, and its end
			// event is rebound to linkedFreeSpinStartEvent plus ResetLineMade.
			if (state == FreeSpinState.Start)
			{
				for (int i = 0; i < this.SlotInfo.ResultRank.Count; i++)
				{
					rank = this.SlotInfo.ResultRank[i];

					// 심볼별 를 메이드 이펙트를 설정합니다.
					SetReelMadeFX(rank);							

					// 스캐터 메이드 생성
					scatterMadeList.ClearEvent();
					scatterMadeList.SetSymbol(SetupMadeSymbols(rank));
					scatterMadeList.SetActive(Symbol.AnimationType.Made);
					scatterMadeList.linkedEndEvent = this.linkedFreeSpinStartEvent;
					scatterMadeList.linkedEndEvent.AddListener(this.ResetLineMade);
					activeLineMadeList.Add(scatterMadeList);
				}

				// 라인 메이드 시작후
				if(scatterMadeList)
				{
					scatterMadeList.StartLineMade();
					this.SlotSound.PlaySound(SoundName.BONUS_MADE);
				}
			}
            else if (state == FreeSpinState.Spin)
            {
                for (int i = 0; i < this.SlotInfo.ResultRank.Count; i++)
                {
                    rank = this.SlotInfo.ResultRank[i];

                    // 심볼별 를 메이드 이펙트를 설정합니다.
                    SetReelMadeFX(rank);

                    // In this state each rank uses the item for its own line rule. Only the last
                    // one processed gets the completion listener.
                    lineMade = lineMadeList[rank.lineRule];
                    lineMade.ClearEvent();
                    lineMade.SetSymbol(SetupMadeSymbols(rank));
                    lineMade.SetActive(Symbol.AnimationType.Made);
                    activeLineMadeList.Add(lineMade);
                }

                // lineMade stays null only when ResultRank is empty.
                if (lineMade)
                {
                    // If row 2 holds a free-spin scatter, the bonus effects play when the line
                    // animation ends; otherwise the machine is readied straight away.
                    if (IsFreeSpinBonusFX())
                        lineMade.linkedEndEvent.AddListener(this.SetupFreeSpinBonusFX);
                    else
                        lineMade.linkedEndEvent.AddListener(this.SlotMachine.ReadyToSpin);

                    linkedFreeSpinMadeEvent.Invoke();
                    this.SlotSound.PlaySound(SoundName.LINE_MADE);
                }
                else if (IsFreeSpinBonusFX())
                {
                    SetupFreeSpinBonusFX();
                }
                else
                {
                    // AutoSpin 오류인거 같으니 Idle로 바로 갈 수 있도록 수정
                    var a = StartCoroutine(DelayReadyToSpin(this.SlotMachine.DelayNextFreeSpin));
                }
            }
            else
            {
                // This branch covers FreeSpinState.Result and any other state.
                // linkedFreeSpinMadeEvent fires only in Result, and only when there is at least
                // one win.
                if (this.SlotMachine.FreeSpinState == FreeSpinState.Result)
                {
                    if (this.SlotInfo.ResultRank.Count > 0)
                        linkedFreeSpinMadeEvent.Invoke();
                }

                for (int i = 0; i < this.SlotInfo.ResultRank.Count; i++)
                {
                    rank = this.SlotInfo.ResultRank[i];

                    // 심볼별 를 메이드 이펙트를 설정합니다.
                    SetReelMadeFX(rank);

                    // 일반 라인 메이드 생성
                    lineMade = lineMadeList[0];
                    // Every rank here reuses lineMadeList[0], so its symbol set is replaced on
                    // each pass.
                    lineMade.ClearEvent();
                    lineMade.SetSymbol(SetupMadeSymbols(rank));

                    // 리절트 모드 AutoSpin
                    if (this.SlotMachine.AutoSpin)
                        lineMade.SetActive(Symbol.AnimationType.Made);
                    else
                        lineMade.SetActive(Symbol.AnimationType.Active);

                    activeLineMadeList.Add(lineMade);
                }

                // 라인 메이드 시작후
                if (lineMade)
                {
                    // With AutoSpin the flow goes on after the Made animation ends. Without it,
                    // the flow goes on as soon as the Active display starts, leaving the wins on
                    // screen.
                    if (this.SlotMachine.AutoSpin)
                        lineMade.linkedEndEvent.AddListener(this.OnLinkedEndEvent);
                    else
                        lineMade.linkedStartEvent.AddListener(this.OnLinkedEndEvent);

                    this.SlotSound.PlaySound(SoundName.LINE_MADE);
                }
                else
                {
                    // With no wins, the presentation finishes at once.
                    this.OnLinkedEndEvent();
                }
            }
		}

		/// <summary>
		/// FreeSpinResult State일땐 무조건 LinedEnd가 호출되며
		/// 그렇지 않을 때엔 FreeSpin ResultState의 호출로만 DelayResultEvent가 발생합니다.
		/// </summary>
		public override void OnLinkedEndEvent()
		{
			// In the Result state, finishing waits DelayFreeSpinResult and then shows the total
			// win. In other states it uses the base end handling.
			if (this.SlotMachine.FreeSpinState == FreeSpinState.Result)
				StartCoroutine(DelayFreeSpinResultEvent(this.SlotMachine.DelayFreeSpinResult));
			else
				base.OnLinkedEndEvent();
		}

		/// <summary>
		/// 라인 메이트 루핑
		/// </summary>
		public void LoopLineMade()
		{
			// With AutoSpin the next spin is delayed by DelayNextAutoSpin; otherwise the machine
			// is readied immediately. The line effects are reset in both cases.
			if (this.SlotMachine.AutoSpin)
				StartCoroutine(DelayReadyToSpin(this.SlotMachine.DelayNextAutoSpin));
			else
				this.SlotMachine.ReadyToSpin();

			ResetLineMade();
		}
	}
}
