// Stand-in for the game server: the room group and game group of a slot room (join, sit down, stand up,
// exit, game state, level and quest notices, the lobby's broadcast of a mega win); each machine family adds its own
// group (OnMachine).
using System;
using System.Collections.Generic;
using EVDALIX.ELTATEC;
using EVDALIX.Games;
using EVDALIX.ELTATEC.Game;
using EVDALIX.ELTATEC.Room;
using C2C = bridetia.klp.protocol.contents_to_contents;

namespace StandIn.Rooms
{
	public abstract class SlotRoom : IRoomHandler
	{
		/// <summary>GameState values the room sends (EVDALIX.Games.GameState).</summary>
		public const int GameStateWaitCanPlay = 0x04000002;
		public const int GameStateStart = 0x01000005;
		/// <summary>GameState.GS_SPIN: a slot machine open for spins (C0 and D0 spin only in it or GS_FREESPIN).</summary>
		public const int GameStateSpin = 0x01400001;
		/// <summary>The game state a seated player gets.</summary>
		protected virtual int SeatedState { get { return GameStateStart; } }
		/// <summary>PlayerState.PS_WAIT and PS_PLAYING.</summary>
		public const int PlayerWait = 0;
		public const int PlayerPlaying = 0x101;

		protected readonly Room Room;
		protected Account Player;

		protected SlotRoom(Room room)
		{
			this.Room = room;
		}

		/// <summary>The machine's own message group.</summary>
		protected abstract GameAdlGroupID Group { get; }

		protected abstract void OnMachine(Account account, RoomFrame frame);

		public void OnJoin(Room room, Account account) { }

		public void OnLeave(Room room, Account account)
		{
			if (this.Player == account) this.Player = null;
		}

		public void OnContents(Room room, Account account, byte[] contents)
		{
			RoomFrame frame = new RoomFrame(contents);
			if (frame.Group == GameAdlGroupID.GAGID_Room) this.OnRoom(account, frame);
			else if (frame.Group == this.Group) this.OnMachine(account, frame);
			else if (frame.Group == GameAdlGroupID.GAGID_Test) this.OnTest(account, frame);
		}

		protected void Send(Account account, GameAdlGroupID group, uint tag, Thrift.Protocol.TBase msg)
		{
			this.Room.Send(account, RoomFrame.Make(group, tag, msg));
		}

		protected void Send(Account account, GameAdlGroupID group, uint tag, params long[] values)
		{
			this.Room.Send(account, RoomFrame.Make(group, tag, values));
		}

		/// <summary>The room's machine serial, e.g. "I004".</summary>
		public string Serial
		{
			get { return this.Room.Machine + (this.Room.CategoryId % 100).ToString("00"); }
		}

		#region Room group
		public RoomID RoomID
		{
			get
			{
				string machine = this.Room.Machine;
				return new RoomID { SSN = machine[0] - 'A' + (int)NEMOGameSSN.NGSSN_SLOTMACHINE_A0, Category = this.Room.CategoryId % 100, Index = this.Room.Id };
			}
		}

		protected GameUserInfo UserInfo(Account account)
		{
			ContentsAccount contents = account.Contents;
			return new GameUserInfo {
				GSN = account.Gsn,
				NickName = account.NickName,
				Money = account.Balance,
				LevelInfo = new UserLevelInfo { MemLevel = contents.Level, LevelGrade = (int)contents.Exp },
			};
		}

		protected PlayerInfo SeatOf(Account account, int state)
		{
			return new PlayerInfo { GameUserInfo = this.UserInfo(account), Seat = 0, State = state, Exit_Regist = 0 };
		}

		protected virtual void OnRoom(Account account, RoomFrame frame)
		{
			switch ((RoomADL.TAGID)frame.Tag)
			{
				case RoomADL.TAGID._RoomInfo_OnJoin:
					if (frame.Long() != (long)RoomADL.HASH._RoomInfo_OnJoin)
					{
						this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._MISMATCH_VERSION);
						return;
					}
					this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._RoomInfo_OnJoin, new Msg_RoomInfo_OnJoin {
						MyInfo = this.UserInfo(account),
						RoomBossGSN = this.Player != null ? this.Player.Gsn : 0,
						EmptySeat = this.Player == null ? 0 : -1,
						PlayerInfos = this.Player != null ? new List<PlayerInfo> { this.SeatOf(this.Player, PlayerPlaying) } : new List<PlayerInfo>(),
						ObserverInfos = new List<ObserverInfo>(),
						AWaiterInfos = new List<PlayerInfo>(),
						GameState = GameStateWaitCanPlay,
						GameStateTime = 0,
						GameInfo = new GAMEINFO_base { DealerGSN = 0, BettingBossGSN = 0 },
						IsReconnect = false,
						PlayingPractice = 0,
						NearIPs = new Dictionary<int, int>(),
						RoomInfo = new RoomInfo { RoomID = this.RoomID, GameRule = new Dictionary<string, string>(), Password = "" },
						Categories = new List<CategoryInfo>(),
					});
					break;

				case RoomADL.TAGID._SitDown_Req_Tag:
					if (this.Player != null && this.Player != account)
					{
						this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._SitDownReject, (long)RESULT_CODE.GRC_ERR_SITDOWN_INVITERISPLAYING);
						return;
					}
					this.Player = account;
					this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._PlayerInfo_OnSitDown, new Msg_PlayerInfo_OnSitDown {
						PlayerInfo = this.SeatOf(account, PlayerWait),
						RoomBossGSN = account.Gsn,
						NowDealerGSN = 0,
						BettingBossGSN = 0,
					});
					this.Send(account, GameAdlGroupID.GAGID_Game, (uint)TAGID._GameStateChange_Tag, new Msg_GameStateChange { State = this.SeatedState, StateTime = 0, Data1 = 0, Data2 = 0 });
					break;

				case RoomADL.TAGID._ExitStandUp_Req_Tag:
					Msg_ExitStandUp exit = frame.Struct<Msg_ExitStandUp>();
					if (this.Player == account)
					{
						this.Player = null;
						this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._NtfStandUp, new Msg_Ntf_StandUp { StandUpGSN = account.Gsn, ExitRoom = true, RoomBossGSN = 0, NowDealerGSN = 0, BettingBossGSN = 0 });
					}
					this.Send(account, GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._Exit, new Msg_ExitStandUp { Reason = exit.Reason, RoomID = exit.RoomID ?? this.RoomID });
					break;
			}
		}
		#endregion

		/// <summary>
		/// The start of a spin: error -1 where the machine takes none now, -2 where a paid spin's bet is nothing
		/// or more than the balance, else 0 with a paid spin's bet taken.
		/// </summary>
		protected static int Charge(Account account, bool canSpin, bool freeSpin, long totalBet)
		{
			if (!canSpin) return -1;
			if (freeSpin) return 0;
			if (totalBet <= 0 || totalBet > account.Balance) return -2;
			account.Balance -= totalBet;
			return 0;
		}

		#region Notices
		/// <summary>
		/// After a paid spin: the bet is experience (a level-up at MaxExp reports a reward of 1000 per level,
		/// which the level-up popup collects, and doubles the next threshold), and the spin counts for the
		/// quest's spin mission when this is the machine of the quest's step in play.
		/// </summary>
		protected void OnPaidSpin(Account account, long totalBet)
		{
			ContentsAccount c = account.Contents;
			bool levelUp = false;
			long reward = 0;
			c.Exp += totalBet;
			if (c.Exp >= c.MaxExp && c.Level < c.MaxLevel)
			{
				levelUp = true;
				c.Level++;
				c.MinExp = c.MaxExp;
				c.MaxExp *= 2;
				reward = 1000L * c.Level;
			}
			this.Send(account, GameAdlGroupID.GAGID_Game, (uint)TAGID._UserLevelExpInfo_Ntf_Tag, new UserLevelExpInfo_Ntf {
				Exp = c.Exp, Level = c.Level, MaxLevel = c.MaxLevel, MinExp = c.MinExp, MaxExp = c.MaxExp,
				LevelUpYN = levelUp, Reward = reward, UnlockedSlots = new List<string>(),
			});

			if (!c.CountQuestSpin(this.Serial)) return;
			this.Send(account, GameAdlGroupID.GAGID_Game, (uint)TAGID._QuestMissionInfo_Ntf_Tag, new QuestInfo_Ntf {
				QuestInfo = new QuestInfoType {
					QuestSerial = 1,
					CurrentStepIndex = c.QuestStep,
					QuestMissions = new List<QuestMissionElement> {
						new QuestMissionElement { QuestMission = (int)QuestMission.QuestMission_Spin, ConditionValue = ContentsAccount.QuestCondition(c.QuestStep), CurrentValue = c.QuestSpins },
					},
				},
			});
		}

		/// <summary>
		/// A paid spin's win: a mega win (more than the I0 machines' mega-win ratio times the bet) is forwarded to
		/// every user in the lobby as the lobby's broadcast (ForwardToObject from the winner, its JSON header
		/// gsn, slot and type MEGAWIN, its body win_money, profile_image and nickname from the room's user info).
		/// </summary>
		protected void OnWin(Account account, long totalBet, long win)
		{
			if (totalBet <= 0 || (float)win / totalBet <= Genesis.Presentation.Wincycle.BigWin.BigWinController.BigWinRatios[2]) return;
			Dictionary<string, object> user = MiniJSON.Json.Deserialize(account.UserInfo ?? "") as Dictionary<string, object> ?? new Dictionary<string, object>();
			string message = MiniJSON.Json.Serialize(new Dictionary<string, object> {
				{ "header", new Dictionary<string, object> { { "gsn", account.Gsn }, { "slot", this.Serial }, { "type", "MEGAWIN" } } },
				{ "body", new Dictionary<string, object> { { "win_money", win }, { "profile_image", user.ContainsKey("profileImage") ? user["profileImage"] as string ?? "" : "" }, { "nickname", user.ContainsKey("nickName") ? user["nickName"] as string ?? "" : account.NickName } } },
			});
			C2C.ForwardToObject forward = new C2C.ForwardToObject {
				Source = new C2C.ObjectId { Type = C2C.ObjectType.kUser, Serial = account.Gsn },
				Message = System.Text.Encoding.UTF8.GetBytes(message),
			};
			foreach (Account other in this.Room.Server.OnlineAccounts)
			{
				if (other != account && other.Room == null)
					other.Session.Send(bridetia.klp.protocol.MessageCategory.kContentsToContents, (short)C2C.MessageType.kForwardToObject, forward);
			}
		}
		#endregion

		#region Test group
		/// <summary>
		/// Fixed reel stops for the next spins, as the machines' SlotGRC write them: one character a
		/// value (0-9, A-Z = 10-35, a-z = 36-61), groups of a table index and one stop per reel.
		/// </summary>
		protected readonly Queue<int> Deck = new Queue<int>();

		protected virtual void OnTest(Account account, RoomFrame frame)
		{
			if (frame.Tag != (uint)EVDALIX.ELTATEC.Test.Test.MsgTag.Set_Deck) return;
			string deck = frame.Struct<EVDALIX.ELTATEC.Test.Msg_TestSetDeck>().Deck ?? "";
			this.Deck.Clear();
			foreach (char c in deck)
			{
				if (c >= 'a') this.Deck.Enqueue(36 + (c - 'a'));
				else if (c >= 'A') this.Deck.Enqueue(10 + (c - 'A'));
				else if (c >= '0' && c <= '9') this.Deck.Enqueue(c - '0');
			}
		}
		#endregion
	}
}
