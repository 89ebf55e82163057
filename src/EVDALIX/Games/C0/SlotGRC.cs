/*
 * Acts as a local game server for the C0 slot when there is no network connection, and as a
 * forwarder when there is one. Requests enter through SendToGRC, which calls the reset, betting
 * and spin handlers after an optional simulated delay. In local mode those handlers check state
 * and money, fill SpinResult through SlotLogic, and return answers by serializing them and calling
 * the machine's OnRcvMsg directly. A spin goes through SpinTheReels and then NextFlowState, ending
 * in SendSpinAnswer, which also sets the state the next request is checked against. Test decks
 * queue fixed reel positions for later spins.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.ELTATEC; 
using EVDALIX.ELTATEC.Test;
using EVDALIX.ELTATEC.SlotMachineC0;
using EVDALIX.UI;
using Thrift.Protocol;

namespace EVDALIX.Games.C0
{
	/// <summary>
	/// GRC - Game Rule Champion.
	/// Main game logic.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/GRC")]
	public class SlotGRC : UIBaseLayout<SlotGRC>
	{
		#region Field
		[SerializeField] protected bool useLocalServer = true;
		[SerializeField] protected float networkDelay = 0.1f;
		
		/// <summary>
		/// Kept as a string so it can be edited in the inspector; PlayerMoney parses it, and text
		/// that does not parse reads as 0.
		/// </summary>
		[SerializeField] protected string playerMoney = "1000000";

		protected SlotMachineC0State state;
		protected SlotMachineC0State statePrev;
		
		protected int betLineCount;
		protected int betMoneyPerLine;
		
		/// <summary>
		/// Test deck values queued by SendTestSetDeck. Each spin takes 1 + ReelCount entries: first
		/// a reel table index, then one position per reel.
		/// </summary>
		protected Queue<int> indicesTan = new Queue<int>();
		#endregion
		
		#region Function		
		protected override void Awake() {
			base.Awake();
			
			// Local mode exists only while the connector is not connected, so local state is set
			// up here and seeded from the stored balance.
			if (UseLocalServer) {
				Initialize();
				PlayerMoney = Singleton<MyInfo>.Instance.Balance;
			}
			
			Log(MethodBase.GetCurrentMethod().Name + " > Local Server: " + UseLocalServer);
		}
		
		public bool UseLocalServer { get { return !Singleton<KLPConnector>.Instance.Connected; } }
		
		public float NetworkDelay { get { return networkDelay; } }
						
		protected SlotLogic Logic { get { return SlotLogic.Instance; } }
		protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
		
		public SlotMachineC0State StatePrev { get { return statePrev; } }
		
		public SlotMachineC0State State {
			get { 
				return state; 
			}
			// Moves the old value into statePrev. Initialize and SendSpinAnswer write the field
			// directly, so those changes leave statePrev as it was and are not logged.
			set {
				statePrev = state;
				state = value;

				Log(MethodBase.GetCurrentMethod().Name + " > GRC STATE: " + state.ToString());
			}
		}
		
		public long PlayerMoney
		{ 
			get { 
				long money = 0;
				long.TryParse(playerMoney, out money); 
				return money; 
			} 
			set { 
				playerMoney = value.ToString();
				
				Log(MethodBase.GetCurrentMethod().Name + " > PlayerMoney: " + playerMoney);
			}
		}
		
		public int BetLineCount {
			get {
				return betLineCount;
			}
			set {
				betLineCount = value;
			}
		}
		
		public int BetMoneyPerLine {
			get {
				return betMoneyPerLine;
			}
			set {
				betMoneyPerLine = value;
			}
		}
		
		public int TotalBetMoney {
			get {
				return BetMoneyPerLine * BetLineCount;
			}
		}
		
		public SlotMachineC0_SpinResult SpinResult { get { return Logic.SpinResult; } }

		public override void Initialize() {
			// Starts from Undefined, so reset requests are accepted but spins are rejected until a
			// reset moves the state to Reset.
			state = SlotMachineC0State.SMC0S_Undefined;
			Logic.Initialize();
			Reset();
		}
		
		protected void Reset() {
			// Defaults to every line at the lowest bet in the table.
			BetLineCount = Logic.MaxBetLineCount;
			BetMoneyPerLine = Logic.BetMoneyTable[0];
		}
		
		public bool IsFreeSpinState() {
			return State == SlotMachineC0State.SMC0S_FreeSpin;
		}
		
		protected void SpinTheReels() {
			// A normal spin starts a fresh SpinResult and takes the bet out of the balance first.
			// Free spins keep the existing result and cost nothing.
			if (!IsFreeSpinState()) {
				Logic.SpinResult = new SlotMachineC0_SpinResult();
				Logic.SpinResult.Spin = new SlotMachineC0_Spin();
				Logic.SpinResult.Spin.ReelIndices = new List<int>();
				Logic.SpinResult.Spin.ReelSymbols = new List<int>();
				Logic.SpinResult.Spin.SymbolsCollected = new List<bool>();
				
				Logic.SpinResult.FreeSpins = new List<SlotMachineC0_Spin>();
				Logic.SpinResult.SymbolsToCollect = new List<int>();
				
				PlayerMoney -= TotalBetMoney; 
			}
			
			// Recorded after the deduction: balance 10000 and bet 2000 give MoneyBeforeSpin 8000.
			SpinResult.MoneyBeforeSpin = PlayerMoney;
			SpinResult.TotalBet = TotalBetMoney;			
			
			SlotMachineC0_Spin spinner = null;
			if (IsFreeSpinState()) {
				SpinResult.FreeSpins.Add(new SlotMachineC0_Spin() {
					ReelIndices = new List<int>(),
					ReelSymbols = new List<int>(),
					SymbolsCollected = new List<bool>()
				});
				
				// Each free spin adds its own spin entry, so FreeSpins.Count is how many free
				// spins have been played so far.
				spinner = SpinResult.FreeSpins.Last();
			}
			else {
				spinner = Logic.SpinResult.Spin;
			}
			
			// A queued test deck takes priority only when a full set of values is waiting. An
			// out-of-range table index falls back to table 0, and positions wrap with the modulo.
			if (indicesTan.Count >= 1 + Logic.ReelCount) {
				int reelTableIndex = indicesTan.Dequeue();
				if (reelTableIndex < 0 || reelTableIndex >= Logic.ReelTableCount) {
					reelTableIndex = 0;
				}
				
				spinner.ReelTableIndex = reelTableIndex;
				for (int i = 0; i < Logic.ReelCount; ++i) {
					spinner.ReelIndices.Add(indicesTan.Dequeue() % Logic.ReelTableCardCount(reelTableIndex));	
				}
			}
			else {			
				int reelTableIndex = 0;
			
				// Weighted pick over the chance values for this bet. Each weight is subtracted
				// from r until r is below one. With weights 70, 20, 10 and r = 85, table 0 fails,
				// r becomes 15, and table 1 is chosen. If nothing matches, table 0 stays.
				int r = UnityEngine.Random.Range(0, 100);
				List<int> chanceValues = Logic.ChanceValues(BetMoneyPerLine);
				for (int i = 0; i < Logic.ReelTableCount; ++i) {
					int chanceValue = chanceValues[i];
					if (r < chanceValue) {
						reelTableIndex = i;
						break;
					} else {
						r -= chanceValue;
					}
				}

				spinner.ReelTableIndex = reelTableIndex;
				for (int i = 0; i < Logic.ReelCount; ++i) {
					spinner.ReelIndices.Add(UnityEngine.Random.Range(0, Logic.ReelTableCardCount(reelTableIndex)));
				}
			}

			// The symbol on each reel is that reel's list in the chosen table, read at the chosen
			// position.
			List<List<int>> reelTable = Logic.ReelTables[spinner.ReelTableIndex];
			for (int i = 0; i < Logic.ReelCount; ++i) {
				spinner.ReelSymbols.Add(reelTable[i][spinner.ReelIndices[i]]);
			}
						
			// Payout
			Logic.PayoutLine(spinner);
			
			if (IsFreeSpinState()) {
				// Collection payouts are applied only while in the free-spin state.
				Logic.PayoutCollection();
			}
		}
		
		public void SendSpinAnswer() {	
			SlotMachineC0_SpinAns answer = new SlotMachineC0_SpinAns();
			
			// Before sending, the answer state is Spin when there are no free spins or none have
			// been played yet, and FreeSpin otherwise.
			if (SpinResult.TotalFreeSpins == 0) { 
				state = SlotMachineC0State.SMC0S_Spin;
			}
			else if (SpinResult.FreeSpins.Count == 0) {
				state = SlotMachineC0State.SMC0S_Spin;
			}
			else if (SpinResult.FreeSpins.Count < SpinResult.TotalFreeSpins) {
				state = SlotMachineC0State.SMC0S_FreeSpin;
			}
			else {
				state = SlotMachineC0State.SMC0S_FreeSpin;
			}

			answer.State = (int)state;
			answer.ErrorCode = 0;
			answer.SpinResult = SpinResult;
			SendToClient (GameAdlGroupID.GAGID_SlotMachineC0, (uint)TAGID._SpinAns_Tag, answer);
			
			Log(MethodBase.GetCurrentMethod().Name + " > SENDING _SpinAns_Tag - TABLE:{0}, INDICES:{1}"
					.FormatEx(
						Logic.SpinResultReelTableIndex,
						string.Join(",", Logic.SpinResultReelIndices.Select(x => { return x.ToString(); }).ToArray())
					)
			);
			
			// After sending, the state is left ready for the next request: FreeSpin while free
			// spins remain to be played, otherwise Reset so a new bet can be placed.
			if (SpinResult.TotalFreeSpins == 0) { 
				state = SlotMachineC0State.SMC0S_Reset;
			}
			else if (SpinResult.FreeSpins.Count == 0) {
				state = SlotMachineC0State.SMC0S_FreeSpin;
			}
			else if (SpinResult.FreeSpins.Count < SpinResult.TotalFreeSpins) {
				state = SlotMachineC0State.SMC0S_FreeSpin;
			}
			else {
				state = SlotMachineC0State.SMC0S_Reset;
			}
		}
		#endregion

		#region Network
		public void SendToClient(GameAdlGroupID groupID, uint tagID, TBase msg) {
			// The answer goes straight to the machine in the same call, rewound so the reader
			// starts at the first byte. The stream is disposed on return, so OnRcvMsg must read it
			// before returning.
			Logic.GRCLogic = false;
			using (MemoryStream ms = new MemoryStream()) {
				GameNetwork.Store(msg, ms);
				ms.Position = 0;
				Machine.OnRcvMsg(groupID, tagID, ms);
			}
		}

		public void SendTestSetDeck(string deck) {
			if (UseLocalServer) {
				int[] convertedDeck = new int[deck.Length];
				// A deck is one or more groups of a table index plus one position per reel; any
				// other length is rejected.
				int basicDataCount = 1 + Logic.ReelCount;
				if (deck.Length == 0 ||
					deck.Length % basicDataCount != 0) {
					Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + 
						" > Invalid TAN (size:{0})".FormatEx(deck.Length)
					);
					return;
				}

				// Change to legacy
				for (int i = 0; i < deck.Length; ++i) {
					// *
					if (deck[i] == '*') {
						convertedDeck[i] = -1;
					}
					else if (deck[i] >= 'a') {
						// Characters map to values: digits 0–9, A onward from 10, a onward from
						// 36. For example, "1A3" becomes 1, 10, 3.
						convertedDeck[i] = 36 + (deck[i] - 'a');
					}
					else if (deck[i] >= 'A') {
						convertedDeck[i] = 10 + (deck[i] - 'A');
					}
					else {
						convertedDeck[i] = deck[i] - '0';
					}
				}

				// Validate
				int validatedIndex = 0;
				int currentReelTable = 0;
				for (validatedIndex = 0; validatedIndex < deck.Length; ++validatedIndex) {
					int currentData = convertedDeck[validatedIndex];
					// Group leaders must be valid table indices. The other entries must fall
					// inside their reel in that table. The first bad value stops the loop early.
					if (validatedIndex % basicDataCount == 0) {
						currentReelTable = currentData;
						if (0 <= currentData && currentData < Logic.ReelTables.Count) {
							continue;
						} else {
							break;
						}
					} else {
						if (0 <= currentData && currentData < Logic.ReelTables[currentReelTable][(validatedIndex % basicDataCount) - 1].Count) {
							continue;
						} else {
							break;
						}
					}
				}

				// Set the deck
				if (validatedIndex == deck.Length) {
					// A valid deck fully replaces any queued values; an invalid one leaves the
					// queue untouched.
					while (indicesTan.Count > 0) {
						int dummy = indicesTan.Dequeue();
					}
					
					for (int i = 0; i < deck.Length; ++i) {
						indicesTan.Enqueue(convertedDeck[i]);
					}
				}
				else {
					Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + 
						" > Invalid TAN (size:{0})".FormatEx(deck.Length)
					);
					return;
				}

				Log(System.Reflection.MethodBase.GetCurrentMethod().Name + 
					" > TestSetDeck : Set({0}), indicesTan({1})".FormatEx(
							deck, 
							string.Join(",", indicesTan.Select(x => { return x.ToString(); }).ToArray())
						)
				);
			}
			else {
				// When connected, the raw deck string is sent to the server for it to apply.
				var testDeck = new Msg_TestSetDeck();
				testDeck.Deck = deck;

				bool sent = GameNetwork.Send(GameAdlGroupID.GAGID_Test, 
					(uint)Test.MsgTag.Set_Deck, 
					testDeck);
			}
		}
		
		protected int GetWinType(long reward) {
			int winType = 0;
			
			// Tiers are checked from highest to lowest and the first match wins: 3 mega, 2 super,
			// 1 big, 0 none.
			if (Logic.IsMegaWin(TotalBetMoney, reward)) {
				winType = 3;
			}
			else if (Logic.IsSuperWin(TotalBetMoney, reward)) {
				winType = 2;
			}
			else if (Logic.IsBigWin(TotalBetMoney, reward)) {
				winType = 1;
			}
			
			return winType;
		}
		
		public void SendToGRC(GameAdlGroupID groupID, 
							   TAGID tagID,
							   params long[] value) {
			// Runs as a coroutine so the local path can wait for the simulated delay before
			// handling the request.
			StartCoroutine(OnSendToGRC(groupID, tagID, value));
		}
		
		protected IEnumerator OnSendToGRC(GameAdlGroupID groupID,
										   TAGID tagID,
										   params long[] value) {
			if (UseLocalServer) {
				yield return new WaitForSeconds(NetworkDelay);
			}
			
			// Only reset, betting and spin tags of the C0 group are handled; anything else is
			// dropped.
			if (groupID == GameAdlGroupID.GAGID_SlotMachineC0) {
				switch (tagID) {
					case TAGID._ResetReq_Tag: OnRcvResetReq(groupID, tagID, value); break;
					case TAGID._BettingNtf_Tag: OnRcvBettingNtf(groupID, tagID, value); break;
					case TAGID._SpinReq_Tag: OnRcvSpinReq(groupID, tagID, value); break;
				}
			}
		}
		
		protected void OnRcvResetReq(GameAdlGroupID groupID,
									  TAGID tagID,
									  params long[] value) {
			if (UseLocalServer) {
				// Marks the next logic work as coming from this local server; SendToClient clears
				// the flag again when the answer goes out.
				Logic.GRCLogic = true;
				
				Reset();
				
				State = SlotMachineC0State.SMC0S_Reset;
				
				SlotMachineC0_SnapShot answer = new SlotMachineC0_SnapShot();
				answer.ErrorCode = 0;
				answer.State = (int)State;
				answer.Money = PlayerMoney;
				answer.BetMoneyPerLine = BetMoneyPerLine;
				answer.BetLineCount = BetLineCount;
				answer.MaxBetLineCount = Logic.MaxBetLineCount;
				answer.BetMoneyTable = Logic.BetMoneyTable;
				answer.WinLevelTable = Logic.WinLevelTable;
				answer.ReelTables = Logic.reelTables;
				answer.FreeReelTables = Logic.freeReelTables;
				answer.CollectionSymbols = Logic.CollectionSymbols;
				answer.DisplayPayTable = Logic.DisplayPayTable;
				answer.CollectionSymbolPayout = Logic.CollectionSymbolPayout;
				
				// With no previous result, a display spin is drawn from reel table 0. Draws repeat
				// until the sorted symbol list is not a key in the winning combination payouts, so
				// the first screen shows a losing layout and no money changes.
				if (SpinResult == null) {
					Logic.SpinResult = new SlotMachineC0_SpinResult();
					Logic.SpinResult.Spin = new SlotMachineC0_Spin();
					Logic.SpinResult.Spin.ReelIndices = new List<int>();
					Logic.SpinResult.Spin.ReelSymbols = new List<int>();
					Logic.SpinResult.Spin.SymbolsCollected = new List<bool>();
					
					Logic.SpinResult.FreeSpins = new List<SlotMachineC0_Spin>();
					Logic.SpinResult.SymbolsToCollect = new List<int>();
					
					var table = Logic.winningCombinationPayout;
					var reelTable = Logic.reelTables[0];
					while (true) {
						var indices = new List<int>();
						var symbols = new List<int>();
						for (int i = 0; i < Logic.ReelCount; ++i) {
							indices.Add(UnityEngine.Random.Range(0, reelTable[i].Count));
							symbols.Add(reelTable[i][indices.Last()]);
						}
						
						var key = new List<int>(symbols);
						key.Sort();
						if (table.ContainsKey(key) == false) {
							SpinResult.MoneyBeforeSpin = PlayerMoney;
							SpinResult.MoneyAfterSpin = PlayerMoney; 
							SpinResult.TotalBet = Logic.BetMoneyTable[0];
							SpinResult.Spin.ReelTableIndex = 0;
							SpinResult.Spin.ReelIndices = indices;
							SpinResult.Spin.ReelSymbols = symbols;
							SpinResult.IsLogDone = true;
							
							break;
						}
					}
				}
				
				answer.SpinResult = SpinResult;
				
				SendToClient(groupID, (uint)TAGID._ResetAns_Tag, answer);
			}
			else {
				bool sent1 = GameNetwork.Send(groupID, (uint)tagID);
				bool sent2 = GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)ELTATEC.Game.TAGID.LoadingComplete, 0L);
			}
		}
		
		protected void OnRcvBettingNtf(GameAdlGroupID groupID,
									    TAGID tagID,
									    params long[] value) {
			// value[0] is the bet per line and value[1] is the number of lines.
			int betMoneyPerLine = (int)value[0];
			int betLineCount = (int)value[1];
			
			if (UseLocalServer) {
				// FOR Local Server Validation
				if (State != SlotMachineC0State.SMC0S_Reset) {
					Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > Invalid state");
					return;
				}
				
				// Accepted only if the total is positive and affordable: 100 per line over 20
				// lines needs a balance of at least 2000.
				long totalBet = betMoneyPerLine * betLineCount;
				if (totalBet <= 0 ||
					totalBet > PlayerMoney) {
					Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > NOT enough money");
					return;
				}
				
				BetMoneyPerLine = betMoneyPerLine;
				BetLineCount = betLineCount;
				Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > TatalBet: "+TotalBetMoney);
			}
			else {
				GameNetwork.Send(groupID,
						 (uint)tagID,
						 betMoneyPerLine,
						 betLineCount);
			}
		}
		
		protected void OnRcvSpinReq(GameAdlGroupID groupID,
									 TAGID tagID,
									 params long[] value) {
			if (UseLocalServer) 
			{
				Logic.GRCLogic = true;
				// FOR Local Server Validation
				var answer = new SlotMachineC0_SpinAns();
				// Spins are allowed only from Reset or FreeSpin. Rejections still send an answer,
				// with ErrorCode -1 for a bad state or -2 for money, so the client gets a reply.
				if (State != SlotMachineC0State.SMC0S_Reset) {
					if (State != SlotMachineC0State.SMC0S_FreeSpin) {
						Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > Invalid state");
						
						answer.ErrorCode = -1;
						answer.State = (int)State;
						SendToClient(groupID, (uint)TAGID._SpinAns_Tag, answer);
						
						return;	
					}
				}
				
				if (!IsFreeSpinState()) {
					if (TotalBetMoney <= 0 ||
						TotalBetMoney > PlayerMoney) {
						Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > NOT enough money");
						
						answer.ErrorCode = -2;
						answer.State = (int)State;
						SendToClient(groupID, (uint)TAGID._SpinAns_Tag, answer);
						
						return;
					}
				}
				
				SpinTheReels();
				NextFlowState();
			}
			else {
				GameNetwork.Send(groupID,
					 (uint)tagID);
			}
		}
		
		protected void NextFlowState() {
			// Reset means this was a paid spin. FreeSpin either continues the free spins or, once
			// every awarded free spin has been played, settles them in OnEnterEnd.
			if (state == SlotMachineC0State.SMC0S_Reset) {
				OnEnterSpin();
			}
			else if (state == SlotMachineC0State.SMC0S_FreeSpin) {
				if (SpinResult.FreeSpins.Count < SpinResult.TotalFreeSpins) {
					OnEnterFreeSpin();
				}
				else {
					OnEnterEnd();
				}
			}
		}
		
		protected void OnEnterSpin() {
			// Only the base spin's line reward is credited here; free-spin rewards are added
			// together in OnEnterEnd.
			PlayerMoney += SpinResult.Spin.LineReward;
			SpinResult.MoneyAfterSpin = PlayerMoney; 
			
			// When free spins are awarded, the answer is sent without win-type settlement; that
			// happens after the last free spin.
			if (SpinResult.TotalFreeSpins != 0) {
				OnEnterFreeSpin();
			}
			else {
				OnEnterEnd();
			}
		}

		protected void OnEnterFreeSpin() {
			SendSpinAnswer();
		}
		
		protected void OnEnterEnd() {
			long linePayoutForFreeSpin = 0;
			long collectionPayoutForFreeSpin = 0;
			
			// Sums line and collection rewards over every played free spin. The win type is judged
			// on that total plus the base line reward, measured against the current total bet.
			foreach(SlotMachineC0_Spin spinner in SpinResult.FreeSpins) {
				linePayoutForFreeSpin += spinner.LineReward;
				collectionPayoutForFreeSpin += spinner.CollectionReward;
			}
				
			PlayerMoney += linePayoutForFreeSpin + collectionPayoutForFreeSpin;
			SpinResult.MoneyAfterSpin = PlayerMoney; 
			SpinResult.WinType = GetWinType(SpinResult.Spin.LineReward + 
											linePayoutForFreeSpin +
											collectionPayoutForFreeSpin);
			
			SendSpinAnswer();
		}
		#endregion
	}
}
