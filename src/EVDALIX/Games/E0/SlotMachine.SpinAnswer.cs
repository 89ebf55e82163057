/*
 * Turns a spin answer from the server into reel state, picks which bonus mode to set up, and later
 * scores the stopped reels. GetGameData copies counts and multipliers from the message and clears
 * the per-spin multiplier buffers. It fills the visible rows through SetPaidSpinMode, runs at most
 * one mode setup (fire, match, random fire, fixed-multiplier wheel or jackpot, in that priority),
 * then starts one reel coroutine per reel. The setups write shared arrays (eventReelData,
 * eventReelMultiData, curMultiple, reelListArray, symbolNum, wheelResultNum) that Get_Result and
 * the reel coroutines read later. Awake allocates all of these and builds the pay-line and pay
 * tables, so it must run before any answer is handled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineE0;
using EVDALIX.DataPool;
using EVDALIX.Tools;
using System.Text.RegularExpressions;
namespace EVDALIX.Games.E0
{
	public partial class SlotMachine
	{
		/// <summary>
		/// Entry point for a spin answer; the counts stored here (nomalcount, firecount,
		/// matchcount, randomFireCount, respinCheck) keep the message's sizes for code that runs
		/// after the reels stop.
		/// </summary>
		protected void GetGameData(SlotMachineE0_SpinAns msg) {
			nomalcount = msg.PaidSpin.MatrixLineWin.Matrix.Count;
			firecount = msg.FreeSpinFire.MatrixLineWins.Count;
			matchcount = msg.FreeSpinMatch.MatrixMatchWins.Count;
			randomFireCount = msg.RandomFire.MatrixLineWins.Count;
			respinCheck = msg.PaidSpin.RespinIndex;
			normalWheel_5 = msg.FixedMult1.Multiplier;
			normalWheel_10 = msg.FixedMult2.Multiplier; 
			jackPotMulti = msg.Jackpot.Multiplier; 
			this.setBigWinState = msg.WinLevel;
			curGameGetMoney = msg.MoneyAfterSpin;
			// Money shown for debugging is the server's post-spin money minus the local balance
			// and the bet; for example 1,500 after the spin, a balance of 1,000 and a bet of 100
			// gives 400.
			curDebugGetMoney = curGameGetMoney - Singleton<MyInfo>.Instance.Balance - curBetMoney;

			Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_Spin);

			// Both buffers are zeroed because the setups below write only as many entries as the
			// message has line wins, so values from the previous spin would otherwise remain in
			// the unused slots.
			for (int i = 0; i < eventReelMultiData.Length; i++) {
				for (int j = 0; j < eventReelMultiData[i].Length; j++) {
					eventReelMultiData[i][j] = 0;
				}
			}
			for (int i = 0; i < curMultiple.Length; i++) {
				curMultiple[i] = 0;
			}


			//----------------일반, 특수 상관없이 리엘 데이터 부분 처리-----------------
			//1. 일반X3 리엘 데이터 만들기(달려있는 라인 그리기 포함)
			SetPaidSpinMode(msg);


			//----------------각 모드에 따른 휠 및 이벤트 개시 데이터 처리(정해져 있는 값) 처리-----------------
			//무슨 모드인가(프리게임,보너스게임,휠)
			if (msg.FreeSpinFire.MatrixLineWins.Count > 0) {
				// The else-if chain lets only the first non-empty mode run; an answer with both
				// fire spins and a fixed multiplier sets up fire only.
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_BonusGame);
				SetFireMode(msg);
			} else if (msg.FreeSpinMatch.MatrixMatchWins.Count > 0) {
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_BonusGame);
				SetFireMatchMode(msg);
			} else if (msg.RandomFire.MatrixLineWins.Count > 0) {
				// Random fire is the only mode here that does not report the bonus-game quest
				// mission.
				SetRandomFireMode(msg);
			} else if (msg.FixedMult1.Multiplier > 0 || msg.FixedMult2.Multiplier > 0) {
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_BonusGame);
				// Either fixed multiplier above zero is enough to enter the wheel setup, which
				// decides between the two.
				SetNormalWheelMode(msg);
			} else if (msg.Jackpot.Multiplier > 0) {
				//잭팟!!
				SetJackpotWinData(msg);
			}
			//=============================================================================



			//-----------------공통부분-----------------------
			startDelay = 0f;
			// The reel-playing flag is raised before the coroutines start, so anything polling
			// IsReelStart sees the spin as running from this frame on.
			SetIsReelPlay(true);
			// Loops over materialList, which Awake sizes to reelTotalNum, and passes the 1-based
			// reel number i + 1 that doMoveReelPlay uses to index its per-reel arrays.
			for (int i = 0; i < materialList.Length; i++) {				
				Coroutine cor4 = StartCoroutine(doMoveReelPlay(reelList[i], spinSpeed, startDelay, (i + 1)));//윌드는 정표면
			}
		}
		/// <summary>
		/// Picks an index into normalWheelData (filled in Awake as 1, 3, 5, 8) and stores the value
		/// as the wheel result. With no condition it stays at index 0 (value 1); FixedMult1 alone
		/// gives a coin flip between index 3 (value 8) and index 0 (value 1).
		/// </summary>
		protected void SetNormalWheelMode(SlotMachineE0_SpinAns msg) {
			int myType = 0;
			//서버로부터 휠이 되는 조건이 걸려있는지 확인
			if (msg.FixedMult1.Multiplier > 0) {
				//서버로부터 x5 휠조건
				if (UnityEngine.Random.Range(0, 2) == 1)
					myType = 3;
			}
			
			// Checked after FixedMult1, so when both multipliers are set this wins and the result
			// is always index 2 (value 5).
			if (msg.FixedMult2.Multiplier > 0) {
				//서버로부터 x5 휠조건
				myType = 2;
			}
			// Raises useDebug, as the other mode setups in this file do after filling their data.
			this.wheelResultNum = normalWheelData[myType];
			useDebug = true;
		}
		/// <summary>
		/// Copies the paid-spin matrix into reelDebug1..3, shifted down by one so a server 0
		/// becomes -1 (no symbol), then mirrors each row into reelListArray and counts its symbols
		/// into symbolNum.
		/// </summary>
		protected void SetPaidSpinMode(SlotMachineE0_SpinAns msg) {
			//디버그--------- 라인 맞추기
			if (debugReelSpin) {
				// When debugReelSpin is set, the message's own matrix is overwritten in place with
				// a fixed pattern before anything below reads it, so every later use of msg sees
				// the same values.
				msg.PaidSpin.MatrixLineWin.Matrix[0][0] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[0][1] = 6;
				msg.PaidSpin.MatrixLineWin.Matrix[0][2] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[0][3] = 5;
				msg.PaidSpin.MatrixLineWin.Matrix[0][4] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[1][0] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[1][1] = 6;
				msg.PaidSpin.MatrixLineWin.Matrix[1][2] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[1][3] = 3;
				msg.PaidSpin.MatrixLineWin.Matrix[1][4] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[2][0] = 1;
				msg.PaidSpin.MatrixLineWin.Matrix[2][1] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[2][2] = 1;
				msg.PaidSpin.MatrixLineWin.Matrix[2][3] = 0;
				msg.PaidSpin.MatrixLineWin.Matrix[2][4] = 1;
			}
			//디버그--------- 라인 맞추기
			SlotMachineE0_MatrixLineWin win = msg.PaidSpin.MatrixLineWin;
			// One multiplier per line win goes into curMultiple; Awake sizes it to nine, so the
			// message must carry no more than nine line wins.
			for (int i = 0; i < win.LineWins.Count; i++) {
				curMultiple[i] = (int)win.LineWins[i].Win;
			}
			// Reads reelDataNum columns from each matrix row, so every row must be at least that
			// long; the respin column is copied only when RespinIndex is above -1.
			for (int i = 0; i < reelDataNum; i++) {
				reelDebug1[i] = (symbolList)(win.Matrix[0][i] - 1);
				reelDebug2[i] = (symbolList)(win.Matrix[1][i] - 1);
				reelDebug3[i] = (symbolList)(win.Matrix[2][i] - 1);
				if (msg.PaidSpin.RespinIndex > -1) {
					respinData[i] = (symbolList)(msg.PaidSpin.RespinColumn[i] - 1);
				}
			}
			// Row j of the matrix becomes reel j's strip. The count skips the first and last
			// positions: for a row of {-1, 3, -1, 0, -1}, positions 1 to 3 are checked and 3 and 0
			// are counted, so symbolNum is 2.
			for (int j = 0; j < materialList.Length; j++) {
				int temp = 0;
				symbolNum[j] = 0;//심볼갯수를 초기화에 놓는 이유는 리스핀일가능성 때문에한다.
				switch (j) {
				case 0:
					//데이터를 리엘 순서대로 둔갑시킨다.reelListArray[0] = {5, 5, 4, 2, 6, 1, 5, 2, 4, 0, 4, 3, 3, 4, 6, 1, 2, 5, 4, 5}
					for (int i = 0; i < reelDebug1.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug1[i] > -1)
								temp++;
						}
						//1은 첫번째 리엘의 1번의 데이터라는 뜻. 이런식으로 설정해주면 리엘이 돌기 시작한다 -> reelDebug는 실제 HighLow중에 하나를 넣는 곳
						reelListArray[j][i] = (int)reelDebug1[i];
					}
					break;
				case 1:
					for (int i = 0; i < reelDebug2.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug2[i] > -1)
								temp++;
						}
						reelListArray[j][i] = (int)reelDebug2[i];
					}
					break;
				case 2:
					for (int i = 0; i < reelDebug3.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug3[i] > -1)
								temp++;
						}
						reelListArray[j][i] = (int)reelDebug3[i];
					}
					break;
				}
				symbolNum[j] = temp;
			}
		}
		/// <summary>
		/// Copies each fire free spin k into eventReelData[k] (shifted down by one) and its line
		/// wins into eventReelMultiData[k]. Awake sizes these to five spins of three rows by five
		/// columns with nine wins each, so the message must stay within those sizes. The wheel
		/// result is then drawn with equal chance from 0 or 4.
		/// </summary>
		protected void SetFireMode(SlotMachineE0_SpinAns msg) {
			List<SlotMachineE0_MatrixLineWin> fireLine = msg.FreeSpinFire.MatrixLineWins;
			for (int k = 0; k < fireLine.Count; k++) {
				for (int i = 0; i < fireLine[k].Matrix.Count; i++) {
					for (int j = 0; j < fireLine[k].Matrix[i].Count; j++) {
						eventReelData[k][i][j] = (fireLine[k].Matrix[i][j] - 1);
					}
				}
				for (int i = 0; i < fireLine[k].LineWins.Count; i++) {
					eventReelMultiData[k][i] = (int)fireLine[k].LineWins[i].Win;
				}
			}
			//data에 사전에 심볼 -1을 값을 넣어야 한다. 휠의 위치를 미리 결정해야 한다.
			int[] wheelData = { 0, 4 };
			//이벤을 플레이하는 타입 확률적으론 1(체리보단 3이 나올 확룰이 높다.->그래서 테스트에서도 1과 3이 불리는 확룰 높다.)
			this.wheelResultNum = wheelData[UnityEngine.Random.Range(0, wheelData.Length)];
			// The number of free spins to play is taken from the message rather than fixed on the
			// client.
			freeSpinCountFromServer = fireLine.Count;
			useDebug = true;
		}
		/// <summary>
		/// Uses the same copy as fire mode, but also shows the first random-fire spin at once: its
		/// line wins go to curMultiple and its matrix replaces the rows SetPaidSpinMode just wrote.
		/// </summary>
		protected void SetRandomFireMode(SlotMachineE0_SpinAns msg) {
			curGameType = gameType.ReadyRandomFire;//나황은 윌이다
			List<SlotMachineE0_MatrixLineWin> fireLine = msg.RandomFire.MatrixLineWins;
			for (int k = 0; k < fireLine.Count; k++) {
				for (int i = 0; i < fireLine[k].Matrix.Count; i++) {
					for (int j = 0; j < fireLine[k].Matrix[i].Count; j++) {
						eventReelData[k][i][j] = (fireLine[k].Matrix[i][j] - 1);
					}
				}
				for (int i = 0; i < fireLine[k].LineWins.Count; i++) {
					// Only spin 0 feeds curMultiple, because that is the spin shown on the reels
					// now; the rest wait in eventReelMultiData.
					if (k == 0)
						curMultiple[i] = (int)fireLine[k].LineWins[i].Win;
					eventReelMultiData[k][i] = (int)fireLine[k].LineWins[i].Win;
				}
			}

			// eventReelData already holds shifted values, so no further minus one is applied when
			// casting to symbolList.
			for (int i = 0; i < reelDataNum; i++) {
				reelDebug1[i] = (symbolList)eventReelData[0][0][i];
				reelDebug2[i] = (symbolList)eventReelData[0][1][i];
				reelDebug3[i] = (symbolList)eventReelData[0][2][i];
				useDebug = true;
			}
			// Same strip copy and interior symbol count as in SetPaidSpinMode, now applied to the
			// random-fire rows.
			for (int j = 0; j < materialList.Length; j++) {
				int temp = 0;
				symbolNum[j] = 0;//심볼갯수를 초기화에 놓는 이유는 리스핀일가능성 때문에한다.
				switch (j) {
				case 0:
					//데이터를 리엘 순서대로 둔갑시킨다.reelListArray[0] = {5, 5, 4, 2, 6, 1, 5, 2, 4, 0, 4, 3, 3, 4, 6, 1, 2, 5, 4, 5}
					for (int i = 0; i < reelDebug1.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug1[i] > -1)
								temp++;
						}
						//1은 첫번째 리엘의 1번의 데이터라는 뜻. 이런식으로 설정해주면 리엘이 돌기 시작한다 -> reelDebug는 실제 HighLow중에 하나를 넣는 곳
						reelListArray[j][i] = (int)reelDebug1[i];
					}
					break;
				case 1:
					for (int i = 0; i < reelDebug2.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug2[i] > -1)
								temp++;
						}
						reelListArray[j][i] = (int)reelDebug2[i];
					}
					break;
				case 2:
					for (int i = 0; i < reelDebug3.Length; i++) {
						//심볼 갯수를 cout
						if (i > 0 && i < reelDebug1.Length - 1) {
							if ((int)reelDebug3[i] > -1)
								temp++;
						}
						reelListArray[j][i] = (int)reelDebug3[i];
					}
					break;
				}
				symbolNum[j] = temp;
			}
		}
		/// <summary>
		/// Stores each match symbol (shifted down by one) in matchPayData and prepares its hidden
		/// prize label as curBetMoney times matchGoldData for that symbol; with a bet of 100 and a
		/// table value of 20 the label reads 2,000. The label stays inactive until code elsewhere
		/// reveals it.
		/// </summary>
		protected void SetFireMatchMode(SlotMachineE0_SpinAns msg) {
			SlotMachineE0_FreeSpinMatch win = msg.FreeSpinMatch;
			for (int i = 0; i < win.MatchSymbols.Count; i++) {
				matchPayData[i] = (win.MatchSymbols[i] - 1);
				long matchMulTemp = curBetMoney * matchGoldData[matchPayData[i]];
				matchGold[i].text = CommonTools.MoneyFormat(matchMulTemp, MoneyCurrency.None, MoneyType.FullMoney , true, false, true, true);
				matchGold[i].gameObject.SetActive(false);
			}

			for (int i = 0; i < matchSymbol.Length; i++) {
				// Random.Range with ints excludes the upper bound, so the random picture index
				// runs from 0 to reelTextureList.Length / 2 - 2; every fourth slot (0, 4, 8, ...)
				// instead shows match symbol i / 4, and each choice is kept in matchSymbolBackup.
				int aa = UnityEngine.Random.Range(0, reelTextureList.Length / 2 - 1);    // 최대 ruletaList 수만큼 루틀렛리스트가 나옴
					if (i % 4 == 0)
							aa = matchPayData[i / 4];
				matchSymbol[i].GetComponent<MeshRenderer>().material.mainTexture = GetPicture(aa, false, true);
				matchSymbolBackup[i] = aa;
			}
			//데이터 세팅 ! -> 준비와 동시에 초기값 셋팅으로 사용
			List<SlotMachineE0_MatrixMatchWin> fireLine = win.MatrixMatchWins;
			// Each match spin's matrix goes to eventReelData[k], but its single line win is stored
			// in row 0 at index k, unlike fire mode, which keeps one row per spin.
			for (int k = 0; k < fireLine.Count; k++) {
				for (int i = 0; i < fireLine[k].Matrix.Count; i++) {
					for (int j = 0; j < fireLine[k].Matrix[i].Count; j++) {
						eventReelData[k][i][j] = (fireLine[k].Matrix[i][j] - 1);
					}
				}
				eventReelMultiData[0][k] = (int)fireLine[k].LineWin.Win;
			}
			// As in fire mode, the free-spin count comes from the number of matrices the server
			// sent, and the wheel result is drawn from 2 or 6.
			freeSpinCountFromServer = fireLine.Count;
			//data에 사전에 심볼 -1을 값을 넣어야 한다. 휠의 위치를 미리 결정해야 한다.
			int[] wheelData = { 2, 6 };
			//이벤을 플레이하는 타입 확률적으론 1(체리보단 3이 나올 확룰이 높다.->그래서 테스트에서도 1과 3이 불리는 확룰 높다.)
			this.wheelResultNum = wheelData[UnityEngine.Random.Range(0, wheelData.Length)];
			useDebug = true;
		}
		/// <summary>
		/// The wheel result is always 7, since the array has a single entry.
		/// </summary>
		protected void SetJackpotWinData(SlotMachineE0_SpinAns msg) {
			//7번 잭팟!
			int[] ta = { 7 };
			// A server winner count above the locally known count is taken as this player's
			// jackpot, and getMyJackpot records that count.
			if (this.jackpotWinCount < msg.Jackpot.NofWinners) {
				//나의 잭팟이 걸렸다는 소리
				this.getMyJackpot = msg.Jackpot.NofWinners;
			}
			this.wheelResultNum = ta[UnityEngine.Random.Range(0, ta.Length)];
		}
		/// <summary>
		/// Handles a jackpot notification, acting only when the winner count grows. With
		/// jackpotWinCount 2 and NofWinners 3, a player holding getMyJackpot at or above 0 keeps
		/// the shown count at 2 and sets getMyJackpot to 3; anyone else sees 3.
		/// </summary>
		protected void GetJackpotWinData(SlotMachineE0_JackpotNtf msg) {
			if (this.jackpotWinCount < msg.NofWinners) {
				if (this.getMyJackpot >= 0) {
					//나에게 잭팟이 걸렸다면.. 2번의 처리를 해줘야겠지?
					this.jackpotWinCount = msg.NofWinners - 1;
					this.getMyJackpot = msg.NofWinners;
				} else {
					//아니면.. 단지 잭팟이 걸렸다는 표시만 하도록 놔둬라
					this.jackpotWinCount = msg.NofWinners;
				}
				this.jackpotWinCountText.text = "" + this.jackpotWinCount;
			}
		}

		//Game Priority 기능구현
		//1st. econd
		//2nd. R Second
		//3rd. Main
		//4th. idle B
		//5th. idle A

		//리엘멈추고 승리 계산식
		//curGameGetMoney , matchGoldTable//얻은머니, 승리계산 표에있는거
		private void Get_Result(bool isRespin = false) {
			// Scores the stopped grid. Match mode sums matchGoldData for every cell that equals a
			// match symbol. Other modes walk each pay line for equal runs or runs of symbols 0 to
			// 2, add the pay multiplier to totalMul, then count symbol 5 for the wheel or a
			// respin. It ends with quest updates and a win sound.
			bool winMoney = false;
			this.bonusCount = 0;
			this.totalMul = 0;
			//----- 11 ,14,9,12,0,16 리스핀만?, 13 KLP1 end, 18
			//11->win_eff_301_023_01 11,14
			//12->win_eff_301_024_00 12
			//13->win_eff_301_025_00 13
			//리스핀 이팩트 9,11, addsparkle -> 9,11
			//싫스템 이팩트 0, addsparkle -> 3, 4
			//snipmask 처<=0 0..17
			//9,17
			//18

			int checkUnknown = -1;
			// Normal play scores five lines; fire mode scores every row of payLine, nine as sized
			// in Awake.
			int lineCount = 4 + 1;//중앙라인까지 포함..
			if (curGameType == gameType.Fire)
				lineCount = payLine.Length;

			// In match mode curSymbol[i] is overwritten for each cell, and a symbol that appears
			// twice in matchPayData adds its table value twice.
			if (curGameType == gameType.Match) {
				for (int i = 0; i < this.reelTotalNum; i++) {
					for (int j = 0; j < this.reelTotalNum; j++) {
						curSymbol[i] = resultValue[i][j];
						viewIcon[i][j] = checkUnknown;
						if (curSymbol[i] > checkUnknown) {
							for (int t = 0; t < this.reelTotalNum; t++) {
								if (curSymbol[i] == matchPayData[t]) {
									winMoney = true;
									viewIcon[i][j] = curSymbol[i];
									totalMul += matchGoldData[curSymbol[i]];
								}
							}
						}		
					}
				}
			} else {
				// lineWin holds the money per line (multiplier times BettingMoneyPerLine) for up
				// to nine lines.
				int[] lineWin = new int[9];
				for (int i = 0; i < lineWin.Length; i++) {
					lineWin[i] = 0;
				}
				for (int i = 0; i < lineCount; i++) {
					int findCount;
					this.equalSymbolCount = checkUnknown;
					int payStart = -1;
					// resultValue is indexed [row][reel] and payLine[i][j] gives the row this line
					// uses on reel j; the run starts from the symbol on reel 0.
					this.curSymbol[0] = resultValue[this.payLine[i][0]][0];
					this.equalSymbolCount = 0;
					this.anyBarCount = 0;
					for (int j = 0; j < this.reelTotalNum; j++) {
						payStart = viewIcon[i][j] = checkUnknown;
						// payStart holds the symbol on the next reel of the line, or -1 on the
						// last reel, so an empty cell can be excused when the next symbol is 4.
						findCount = resultValue[this.payLine[i][j]][j]; //현재 돌아가고 있는 숫자
						if (j + 1 < this.reelTotalNum)
							payStart = resultValue[this.payLine[i][j + 1]][j + 1];
						// A 4 on reel 0 or 1 becomes the tracked symbol, and the run restarts from
						// zero if something else was tracked.
						if (findCount == 4 && j <= 1) {//3레벨에서 무조건 게속 올라가다가 와일드0,1번째 리엘이 아니면 초기화
							if (this.curSymbol[0] != findCount) {
								this.equalSymbolCount = 0;
							}
							this.curSymbol[0] = findCount;

						}
						//8:1(2)-7,1:2(3),7:2(3)-6,3:xxxx
						//가로(방향대로) 체크를 한다.(2개이상)
						if (findCount < 5 && findCount > checkUnknown) {
							//만약 다음 수와 지금 심볼이 동일 할 때(만약 먼저 button을 발견했을 때 
							//갯수 적을 값은 리엘 3개를 넘어 버리면 갯수 증가 특정 라인을 찾을 시 특정 라인 갯수 +1

							if (this.curSymbol[0] == findCount) {
								// An equal symbol extends the run and marks the cell for the line
								// display.
								this.curSymbol[0] = findCount;
								viewIcon[i][j] = 1;
								this.equalSymbolCount++;
							} else {
								//다른 중간값 들이 나타났을 경우(전에꺼까지는 일치했는데 갑자기 다른 값이 들어오는 경우 여기서 체크) 
								//똑같은 수가 아니라면 모든것을 초기화( 맨처음과 아닐 경우.. 다만 0~2 숫자까지는 갯수를 고려한다 anyBarCount++ ) 
								//모두 초기화하고 특정 라인이 나온 것이 아니라면, 최초 특정라인이 변경될 위험이 있으니, 
								//그렇다면 0~2의 숫자가 몇개 있는지 체크하자
								if (this.curSymbol[0] != 4) {
									// On a break in a run of anything but 4, the whole line is
									// rescanned for symbols 0 to 2; each is stored in curSymbol at
									// the next slot, so curSymbol then lists the line's symbols
									// reel by reel.
									this.equalSymbolCount = 0;
									this.anyBarCount = 0;
									for (int k = 0; k < this.reelTotalNum; k++) {
										findCount = resultValue[this.payLine[i][k]][k];
										if (findCount >= 0 && findCount <= 2) {
											this.curSymbol[this.anyBarCount] = findCount;
											viewIcon[i][k] = 1;
											this.anyBarCount++;
										}
									}
									// A line made only of symbols 0 to 2 needs no more checking.
									if (this.anyBarCount >= this.reelTotalNum) {
										break;
									}
								}
							}
						} else {
							//0,1(2)-1,1(2),1,1(2)
							if (j < this.reelTotalNum - 1) {
								// An empty cell before the last reel ends the line unless the
								// tracked symbol or the next symbol is 4.
								if (findCount <= checkUnknown && curSymbol[0] != 4 && payStart != 4) {//아무 기호인데 다음 기호랑 일치하는 경우에도
									this.equalSymbolCount = 0;
									this.anyBarCount = 0;
									break;
								}
							}
						}
					}
					// A line wins on a full run, on a run one short when the tracked symbol is 4,
					// or on a full set of symbols 0 to 2; with reelTotalNum 3, two 4s in a row are
					// enough.
					if (this.equalSymbolCount >= this.reelTotalNum || (this.equalSymbolCount == this.reelTotalNum - 1 && this.curSymbol[0] == 4) || this.anyBarCount >= this.reelTotalNum) {
						winMoney = true;//승리한것
						if (this.equalSymbolCount >= this.reelTotalNum && this.curSymbol[0] == 4) {
							// triple7Time is set only for a full run of symbol 4, not the
							// one-short case.
							triple7Time = true;
						}
						payLineCheck[i] = 1;
						for (int j = 0; j < this.reelTotalNum; j++) {
							// For a mixed 0-to-2 line each reel is compared with its own entry in
							// curSymbol; otherwise every reel is compared with curSymbol[0].
							int anyBar_reelcheck = 0;
							if (this.anyBarCount >= this.reelTotalNum) 
								anyBar_reelcheck = j;
							
							if (this.curSymbol[anyBar_reelcheck] < 5 && this.curSymbol[anyBar_reelcheck] > checkUnknown) {
								if (this.curSymbol[anyBar_reelcheck] == resultValue[this.payLine[i][j]][j]) {
									// lineMadeEffect stores symbol + 1 so that 0 means no effect,
									// and a cell already marked by an earlier line keeps its first
									// value.
									if (lineMadeEffect[j][this.payLine[i][j]] == checkUnknown || lineMadeEffect[j][this.payLine[i][j]] == 0) {
										lineMadeEffect[j][this.payLine[i][j]] = this.curSymbol[anyBar_reelcheck] + 1;
									}
								} 
								if (this.curSymbol[anyBar_reelcheck] >= 0 && this.curSymbol[anyBar_reelcheck] <= 2) {
									if (lineMadeEffect[j][this.payLine[i][j]] == checkUnknown || lineMadeEffect[j][this.payLine[i][j]] == 0) {
										lineMadeEffect[j][this.payLine[i][j]] = this.curSymbol[anyBar_reelcheck] + 1;
									}
								}
							}
						}
					} else {//점선 안보이게
						for (int j = 0; j < this.reelTotalNum; j++) {
							viewIcon[i][j] = checkUnknown;
						}
					}
					bool isAnyBarFind = false;
					// resultData rows are [symbol, count needed, base multiplier, fire-mode
					// multiplier]; the first row whose symbol matches and whose count is met pays.
					// Row 1, for example, needs 2 and pays 40, so with 10 per line the line earns
					// 400.
					for (int j = 0; j < symbolResult.Length; j++) {
						if (this.curSymbol[0] == this.resultData[j][0] && this.equalSymbolCount >= this.resultData[j][1]) {
							int mulTemp = this.resultData[j][2];
							if (this.fireModeCount > 0) {
								mulTemp = this.resultData[j][3];
							}
							totalMul += mulTemp;
							lineWin[i] = mulTemp * this.SlotInfo.BettingMoneyPerLine;
							// Clearing anyBarCount after a regular pay keeps the mixed-symbol row
							// from paying the same line again.
							this.anyBarCount = 0;
							//같은숫자가 3개면 70 , 2개 5
							isAnyBarFind = true;
							break;
						}
					}
					// Row 6 is the mixed 0-to-2 payout: three symbols pay 2, or 10 while
					// fireModeCount is above zero.
					if (!isAnyBarFind && this.anyBarCount >= this.resultData[6][1]) {
						int mulTemp = this.resultData[6][2];
						if (this.fireModeCount > 0) {
							mulTemp = this.resultData[6][3];
						}
						totalMul += mulTemp;
						lineWin[i] = mulTemp * this.SlotInfo.BettingMoneyPerLine;
					}
				}



				checkUnknown = -1;
				bool currentIsRelpin = true;
				// On a respin only the third row's interior positions are checked, and a single
				// Bonus there counts as a full bonus set.
				if (isRespin) {//리스핀
					for (int j = 1; j < this.reelDataNum - 1; j++) {
						if (this.reelDebug3[j] == symbolList.Bonus) {
							bonusCount = this.reelTotalNum;
							break;	
						}
					}
				} else {//일반스핀
					// On a normal spin every cell with symbol 5 is counted; reaching one short of
					// a full set while scanning the last reel clears currentIsRelpin, so no respin
					// starts.
					for (int j = 0; j < this.reelTotalNum; j++) {
						for (int k = 0; k < this.reelTotalNum; k++) {
							curSymbol[j] = resultValue[k][j];
							//0,0(2)-0,1(2),0,1(2)
							if (curSymbol[j] == 5) {
								bonusCount++;
								if (bonusCount == this.reelTotalNum - 1 && j == this.reelTotalNum - 1) 
									currentIsRelpin = false;
							}
						}
					}
				}
				// A full bonus set marks every symbol-5 cell and moves to the wheel after two
				// seconds through Invoke, which calls Reel_ToWheel by name.
				if (bonusCount >= this.reelTotalNum) {
					winMoney = true;
					for (int j = 0; j < this.reelTotalNum; j++) {
						for (int i = 0; i < this.reelTotalNum; i++) {
							curSymbol[j] = resultValue[i][j];
							if (curSymbol[j] == 5 && curSymbol[j] > checkUnknown && curSymbol[j] == resultValue[i][j]) {
								if (lineMadeEffect[j][i] == checkUnknown || lineMadeEffect[j][i] == 0) {
									lineMadeEffect[j][i] = curSymbol[j] + 1;
								}
							}
						}
					}
					this.Invoke("Reel_ToWheel", 2f);
				} else if (bonusCount >= this.reelTotalNum - 1 && isRespin == false) {//4개면
					// A respin starts only when no reel effect is pending (reelPlayEffect is -1);
					// it shakes the last reel when the server gave a respin index, otherwise play
					// returns to Normal.
					if (currentIsRelpin && reelPlayEffect == checkUnknown) {
						curGameType = gameType.Respin;
						reelPlayEffect = this.reelTotalNum - 1;
						//리스핀 연출
						if (respinCheck > 0) {
							Coroutine cor4 = StartCoroutine(doQuakeReelPlay(this.reelList[reelPlayEffect], (reelPlayEffect + 1), reelToQuake));
							SetIsReelPlay(true);
						} else
							curGameType = gameType.Normal;
					}
					// reelPlayEffect goes back to -1 in the same call once set, so the next spin
					// can start another respin.
					if (reelPlayEffect > 0) {
						reelPlayEffect = checkUnknown;
					}
				}
				// These four quest updates run after every scored spin outside match mode, whether
				// or not it won.
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_Win);
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_BigWin);
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_SuperWin);
				Singleton<QuestInfo>.Instance.UpdateGameMission(EVDALIX.ELTATEC.Game.QuestMission.QuestMission_MegaWin);
				if (curGameType != gameType.Fire && curGameType != gameType.Match) {
					// Money is paid here only outside fire and match modes: totalMul 42 at 10 per
					// line shows 420.
					this.mytotalmoney = totalMul * this.SlotInfo.BettingMoneyPerLine;
					this.SetWinMoney(mytotalmoney, false, false);
				}
			}
			if (winMoney) {

				// Bonus-type modes play the fire line sound; all others play the regular one, and
				// only when some win was found.
				if (curGameType == gameType.Fire || curGameType == gameType.Match || curGameType == gameType.RandomFire)  {
					SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(firelineMade, 0f);
				} else {
					AudioSource target_ismade = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(lineMade, 0);
				}
			}
		}
		//low:0, high:2,wild:4
		//high:0, low:2,wild:4
		//heavywheel:5, xheavy:6, xwhid:7,8
		//3leven:4

		#region 유니티 공식

		public bool IsReelStart
		{
			get { return isReelPlay; }
		}

		public SlotMachineE0State State { get; set; }
		//서버로부터 새로받는 기록
		public SlotInfo SlotInfo
		{
			// Looks up the SlotInfo singleton on each access instead of caching it.
			get { return SingletonMonoBehaviour<SlotInfo>.Instance; }
		}

		public bool UseLocalServer
		{
			get
			{
				// Whenever the connector is not connected the local server is used, whatever
				// useLocalServer holds.
				if (!Singleton<KLPConnector>.Instance.Connected)
					return true;
				return useLocalServer;
			}
		}

        public float NetworkDelay { get { return networkDelay; } }

		public GameObject Wheel { get { return wheel; } set{ wheel = value; } }
		protected override void OnDestroy()
		{
			// Sounds are stopped only in play mode, so tearing down in the editor does not reach
			// the sound system.
			if (Application.isPlaying)
			{
				SingletonNetwork<SoundSystem>.Instance.StopSoundAll();
			}
			base.OnDestroy();
		}

        protected override void Awake()
        {
            // Nine sizes every per-line buffer (curMultiple, viewIcon, payLine, resultBackup) and
            // each free spin's multiplier row.
            int checkUnknownNum = 9;
            base.Awake();
            this.curMultiple = new int[checkUnknownNum];
            materialList = new Material[reelTotalNum][];
            reelListArray = new int[reelTotalNum][];
            resultValue = new int[reelTotalNum][];
            lineMadeEffect = new int[reelTotalNum][];
            textureData = new int[reelTotalNum][];
            viewIcon = new int[checkUnknownNum][];
            payLine = new int[checkUnknownNum][];
            resultBackup = new int[checkUnknownNum][];
            matchPayData = new int[reelTotalNum];
            matchPayEffectData = new int[reelTotalNum];
            resultData = new int[symbolResult.Length][];
            rollSpinCount = new float[reelTotalNum];
            endEffect = new float[reelTotalNum];
            realSpeed = new float[reelTotalNum];
            totalRotation = new float[reelTotalNum];//총 회전수
            targetRotation = new float[reelTotalNum];//최종 회전값
            addRadian = new float[reelTotalNum];//한바퀴에 360(2 * Mathf.PI)와의 오차
            curSymbol = new int[reelTotalNum];
            eventReelData = new int[5][][];
            eventReelMultiData = new int[5][];
            matchSymbolBackup = new int[matchSymbol.Length];
            // Five free spins of three rows by five columns are the most the mode setups can
            // store.
            for (int i = 0; i < 5; i++)
            {
                eventReelMultiData[i] = new int[checkUnknownNum];
                eventReelData[i] = new int[3][];
                for (int j = 0; j < 3; j++)
                {
                    eventReelData[i][j] = new int[5];
                }
            }
            // 회전 속도
            moveLong = 0;
            // This changes the shared material, so every renderer using it sees the reset offset.
            jackPotMessagemat = jackpotMessage.GetComponent<SpriteRenderer>().sharedMaterial;
            jackPotMessagemat.mainTextureOffset = new Vector2(0, 0);
			// payLine is filled from this table row by row, reelTotalNum values per line, so it
			// needs at least nine times reelTotalNum entries.
			int[] data = {
				1, 1, 1, 0, 0,
				0, 2, 2, 2, 0,
				1, 2, 2, 1, 0,
				0, 1, 0, 2, 1,
				2, 1, 0, 1, 1,
				2, 1, 1, 
			}; 
			// These tables become columns 1 to 3 of resultData in symbolResult order, so each must
			// have at least symbolResult.Length entries.
			int[] symbolnum = { 3, 2, 3, 3, 3, 3, 3 };
			int[] goldTable = { 400, 40, 20, 12, 8, 4, 2 };
			int[] matchMulTable = { 2000, 200, 100, 60, 40, 20, 10 };
			// normalWheelData indices 0 to 3 are the choices SetNormalWheelMode picks from.
			normalWheelData[0] = 1;
			normalWheelData[1] = 3;
			normalWheelData[2] = 5;
			normalWheelData[3] = 8;
            matchTable.SetActive(false);
			reelAddSpark.SetActive(false);
			oneMoreSpinObj.SetActive(false);
			jackpotWinCount = 0;
            this.curBetMoney = 100;
			betMoney.text = "" + this.curBetMoney;
			useDebug = false;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
            jackPotMoney = System.Convert.ToInt64(10000);
            // curBetMoney was just set to 100, so at startup the second branch runs and the
            // jackpot message shows instead of the amount.
            if (this.curBetMoney >= 10000)
            { //첫시작
                this.jackPotMoneyText.gameObject.SetActive(true);
                this.jackpotMessage.SetActive(false);

                this.jackPotMoneyText.text = CommonTools.MoneyFormat(this.curBetMoney * jackPotMoney, MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);

            }
            else
            {
                this.jackPotMoneyText.gameObject.SetActive(false);
                this.jackpotMessage.SetActive(true);

            }
			jackpotWinCountText.text = "" + jackpotWinCount;
			transform.localPosition = new Vector3(base.transform.localPosition.x, 100, base.transform.localPosition.z);
			// Each reel gets random starting pictures, but its first material is always picture 5;
			// textureData keeps every index chosen.
			for (int i = 0; i < materialList.Length; i++) {
				lineMadeEffect[i] = new int[reelTotalNum];
				resultValue[i] = new int[reelTotalNum];
				reelListArray[i] = new int[reelDataNum];
				materialList[i] = new Material[reelList[i].GetComponent<MeshRenderer>().sharedMaterials.Length];

				materialList[i] = reelList[i].GetComponent<MeshRenderer>().sharedMaterials;
				textureData[i] = new int[materialList[i].Length];
				for (int j = 0; j < materialList[i].Length; j++) {
					int aa = -1;
					aa = UnityEngine.Random.Range(0, reelTextureList.Length / 2 - 1);    // 최대 ruletaList 수만큼 루틀렛리스트가 나옴
					materialList[i][j].mainTexture = GetPicture(aa);
					materialList[i][j].color = new Color(1f, 1f, 1f); // 매끄럽게 하기 위해
					textureData[i][j] = aa;
				}
				materialList[i][0].mainTexture = GetPicture(5);
				textureData[i][0] = 5;
			}
			for (int i = 0; i < payLine.Length; i++) {
				payLine[i] = new int[reelTotalNum];
				viewIcon[i] = new int[reelTotalNum];
				for (int j = 0; j < reelTotalNum; j++) {
					payLine[i][j] = data[i * reelTotalNum + j];
				}
			}
			for (int i = 0; i < symbolResult.Length; i++) {
				resultData[i] = new int[reelTotalNum + 1];
				resultData[i][0] = symbolResult[i];
				resultData[i][1] = symbolnum[i];
				resultData[i][2] = goldTable[i];
				resultData[i][3] = matchMulTable[i];
			}
			// The start sound is delayed half a second through Invoke by name.
			Invoke("setStartSound", 0.5f);
			// 라인 만들 때 테두리는 필요 없기때문에 
			ResetLineMadeEffect();
			movePayTable();
			setWheelChar();
			Change_BetMoney();
			payTableMaxPay.sharedMaterial.mainTexture = reelMaxTable[0];			
			payTableLeftUp.sharedMaterial.mainTexture = reelTable1[0];
			payTableLeftDown.sharedMaterial.mainTexture = reelTable2[0];
			matPlusButton = buttonList[1].GetComponent<MeshRenderer>().sharedMaterial;
			matMinusButton = buttonList[2].GetComponent<MeshRenderer>().sharedMaterial;
			matMaxBatButton = buttonList[3].GetComponent<MeshRenderer>().sharedMaterial;
			matSpinButton = buttonList[0].GetComponent<MeshRenderer>().sharedMaterial;
			matStopButton = buttonList[5].GetComponent<MeshRenderer>().sharedMaterial;
			buttonList[5].SetActive(false);
			matStopButton.color = matMaxBatButton.color = matMinusButton.color = matPlusButton.color = matSpinButton.color = new Color(1f, 1f, 1f, 1);
			useLever = false;
			if (hideMenu) {
				for (int i = 0; i < hideMenuObj.Length; i++) {
					hideMenuObj[i].SetActive(false);
				}
			} else {
				for (int i = 0; i < hideMenuObj.Length; i++) {
					hideMenuObj[i].SetActive(true);
				}
			}
        }

        protected override void Start()
        {
            base.Start();
            SetupPayTable();

        }

		/// <summary>
		/// Builds UV cells for the jackpot message atlas: with width 300 and cell width 200,
		/// columns 0 and 1 fit (2 × 200 = 400 does not), giving rects at x 0 and 0.667, and the
		/// first is added again at the end. The loop runs only while moveLong, shared with the
		/// pay-table coroutines and reset to 0 in Awake, is below moveCount, which is 0 here.
		/// </summary>
		protected IEnumerator playJackpotMessage() {
			/*******　한줄로 만들기 시작************************/
			float moveCount = 0;
			this.jackPotMessagemat.mainTextureOffset = new Vector2(moveCount, 0);
			List<Rect> data = new List<Rect>();
			float atlasWidth =  300f, atlasHeight = 60f, cellWidth = 200f, cellHeight = 50f;
			int atlasColumns = 0; // atlas에 몇 칸 있나?
			while((atlasColumns * cellWidth) < atlasWidth) {
				data.Add( new Rect( atlasColumns / (atlasWidth / cellWidth) , 0f, cellWidth / atlasWidth , cellHeight / atlasHeight) );
				atlasColumns++;
			}
			data.Add( data[0] );
			jackPotMessagemat.SetTexture("_MainTex", jackPotMessageTexture);
			GAF.Core.GAFGaletoUVTextureAtlasSprite aniData = new GAF.Core.GAFGaletoUVTextureAtlasSprite(jackPotMessagemat, data);

			int current = 0;
			while (moveLong < moveCount) {
				jackPotMessagemat.mainTextureOffset = new Vector2(moveLong, 0);
				current = (int)(moveLong * 20f);
				jackPotMessagemat.SetTexture("_MainTex", jackPotMessageTexture);
				aniData.UpdateNow(jackPotMessagemat, current);
				moveLong += 0.1f;
				yield return null;
			}
			/*******　한줄로 만들기 끝************************/
			yield break;
		}
		/// <summary>
		/// After the delay, scrolls the texture's vertical offset by Speed each frame until
		/// moveLong reaches moveCount; moveLong is a shared field not reset here, so the start
		/// point depends on earlier runs.
		/// </summary>
		protected IEnumerator doMovePayTable(float Speed, MeshRenderer meshRenderer, float moveCount, float startDelay, int type) {
			yield return new WaitForSeconds(startDelay);

			//눈금 이벤트
			while (moveLong < moveCount) { // 움직임이 전체 이동값에 덜됐으면 계속 실행
				meshRenderer.material.mainTextureOffset = new Vector2(0, moveLong);    // UV 값 변경
				moveLong += Speed; // 항상 일정한 속도로 올라감. 속도를 바꾼다면 전체이동값을 변수로 만들어서 계산해줘야한다.
				yield return null;
			}
		}

		/// <summary>
		/// Same scroll in the opposite direction, at a tenth of Speed per frame.
		/// </summary>
		protected IEnumerator doMainMovePayTable(float Speed, MeshRenderer meshRenderer, float moveCount, float startDelay) {
			yield return new WaitForSeconds(startDelay);
			while (moveLong < moveCount) { // 움직임이 전체 이동값에 덜됐으면 계속 실행
				meshRenderer.material.mainTextureOffset = new Vector2(0, -moveLong);    // UV 값 변경
				moveLong += Speed / 10.0f;
				yield return null;
			}
		}

		/// <summary>
		/// Prepares one reel's rotation values and then hands off to ReelMove1. lineMadeEffect is
		/// reallocated on every call, so each reel's coroutine replaces the array that Get_Result
		/// writes into.
		/// </summary>
		protected IEnumerator doMoveReelPlay(GameObject obj, float rollingSpeed, float startDelay, int myNumber, bool isRespin = false) //inGameStateCheck  스핀 연출상태
        {
            MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
            Vector2 newMaterialOffset = new Vector2(0, 0);
            float offSetY = 0;
            float Rollingspeed = rollingSpeed; //스핀스피드
            lineMadeEffect = new int[reelTotalNum][];
            for (int i = 0; i < reelTotalNum; i++)
            {
                lineMadeEffect[i] = new int[reelTotalNum];
            }
            float rollingCount = 30; // 릴이 돌아가는 횟수
            // Later reels turn fewer steps: with speed 3, reel 1 gets 10 + 18 = 28 steps and reel
            // 2 gets 10 + 16 = 26.
            int totalMoveCount = (int)(rollingCount / Rollingspeed) + (18 - (myNumber - 1) * 2);
			// Each step is a twentieth of a turn, so 28 steps give 28 × 2π / 20 radians.
			totalRotation[myNumber - 1] = totalMoveCount * (2f * Mathf.PI) / 20f;//총 회전수
			targetRotation[myNumber-1] = (reelTotalNum - myNumber) * (2 * Mathf.PI) / 20;//최종 회전값+
			// The steady speed spreads the final angle over the step count at 0.02 per step.
			realSpeed[myNumber-1] = Mathf.Abs(targetRotation[myNumber-1]) / (totalMoveCount * 0.02f);//정속 스피드
			addRadian[myNumber-1] = 0.0f;//한바퀴에 360(2 * Mathf.PI)와의 오차
			initAngle = GetTargetWithAngle(realSpeed[myNumber-1] * 0.01f + addRadian[myNumber-1]);
			rollSpinCount[myNumber-1] = 0;
			endEffect[myNumber-1] = 0;
			isStartSpin[myNumber - 1] = false;
			eventReelPlay = false;

			// The reel motion itself, with its stop and result judging, is ReelMove1 (SlotMachine.ReelMotion).
			yield return StartCoroutine(ReelMove1(obj, rollingSpeed, 0f, myNumber, isRespin, startDelay));
		}
		/// <summary>
		/// Shakes one reel for a respin: after the delay it eases toward a small target for five
		/// frames, then keeps easing until the child's z angle reaches 20, setting the game type
		/// back to Normal on each frame of that wait.
		/// </summary>
		protected IEnumerator doQuakeReelPlay(GameObject obj, int myNumber, float startDelay) {
			yield return new WaitForSeconds(startDelay);
			float speed = 35 - (myNumber - 1) * 2;
			initAngle = (int)((20 + unknown) / (2 * Mathf.PI / 20));
			float quakeSpeed = 0.03f;
			for (int i = 0; i < 5; i++) { // 빠른속도로 댕금 댕금 2번 움직임. 원래 5번
				Quaternion TargetRot = Quaternion.Euler(0, 0, GetTargetWithAngle(speed * 0.01f)); // 회전값담아줌.
				obj.transform.GetChild(0).localRotation = Quaternion.Slerp(obj.transform.GetChild(0).localRotation, TargetRot, Time.deltaTime * quakeSpeed);
				yield return null;
			}
			initAngle = (int)((20 + unknown) / (2 * Mathf.PI / 20));
			while ((20 - obj.transform.GetChild(0).localEulerAngles.z) > 0f) { // 전체 이동값이 20이되어 원상복귀 될때까지 실행
				Quaternion TargetRot = Quaternion.Euler(0, 0, GetTargetWithAngle(realSpeed[myNumber - 1] * 0.01f)); // 회전값담아줌.
				obj.transform.GetChild(0).localRotation = Quaternion.Slerp(obj.transform.GetChild(0).localRotation, TargetRot, Time.deltaTime * 5);
                curGameType = gameType.Normal;
				yield return null;
			}
		}
		#endregion
	}

}
