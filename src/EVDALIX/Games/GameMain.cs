/*
 * Drives the client side of one game table: it holds the seats, the waiting list, the current game
 * state and the player's level and spin data. Network messages come in through OnRcvMsg, which
 * reads each payload and passes it to OnChangeGameState, the level, quest or disconnect handlers,
 * or the Action callbacks. OnChangeGameState runs the leave handler for the old state before it
 * stores the new one, then runs the enter handler, and subclasses extend these virtual hooks.
 * Every seat loop runs from 0 to constMaxPlayer - 1 through GetPlayer, which returns null here, so
 * a derived class must supply the seats. Awake must run before any seat lookup, since it numbers
 * each seat's SeatIDX.
 */
namespace EVDALIX.Games
{
    using EVDALIX.DataPool;
    using EVDALIX.ELTATEC;
    using EVDALIX.ELTATEC.Game;
    using EVDALIX.ELTATEC.Room;
    using EVDALIX.Popup;
    using EVDALIX.Tools;
    using EVDALIX.UI;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Thrift.Protocol;
    using UnityEngine;

    /// <summary>
    /// ExecuteInEditMode makes Unity call Awake and Start in the editor too; both guard on
    /// Application.isPlaying, so network, popup and seat setup happen only in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class GameMain : UIBaseLayout<GameMain>
    {
        /// <summary>
        /// Returned by IsEnableLocalMode; derived classes can override that check instead of
        /// reading this flag.
        /// </summary>
        [SerializeField]
        protected bool localGameMode;
        /// <summary>
        /// Optional loading view set in the inspector; when it is left empty, ShowLoading falls
        /// back to the shared PopupLoading.
        /// </summary>
        [SerializeField]
        protected GameLoading loadingPopup;
        /// <summary>
        /// The three colours are passed to GameMenu.Initialize in SetupMenu right after the menu
        /// opens.
        /// </summary>
        [SerializeField]
        protected Color backgroundColor = Color.white;
        [SerializeField]
        protected Color foregroundColor = Color.white;
        [SerializeField]
        protected Color textColor = Color.white;
        /// <summary>
        /// Name of the popup that SetupMenu creates as the game menu; when it is null or empty, no
        /// menu is created and gameMenu stays null.
        /// </summary>
        [SerializeField, HideInInspector]
        protected string menuPopupName = string.Empty;
        /// <summary>
        /// The three callbacks are raised after the built-in handling of their message and receive
        /// the same stream object the message was read from.
        /// </summary>
        public Action<Stream> ActionStartGame;
        public Action<Stream> ActionGameStateChange;
        public Action<Stream> ActionUserLevelExpInfoNtf;
        /// <summary>
        /// Players whose seat number is at or past constMaxPlayer. AddAWaiter keeps at most one
        /// entry per GSN.
        /// </summary>
        protected List<PlayerInfo> awaiterInfo = new List<PlayerInfo>();
        protected GameMenu gameMenu;
        protected GameQuest gameQuest;
        /// <summary>
        /// Holds the state time already divided by 1000; for example, a message value of 15000 is
        /// stored as 15.
        /// </summary>
        protected float stateTime;
        /// <summary>
        /// Not assigned in this class; while it is zero, every seat loop visits no seat, counts
        /// return 0 and lookups return null or -1.
        /// </summary>
        protected int constMaxPlayer;
        /// <summary>
        /// Starts at GS_INVALID, so the first state the server sends that is not GS_INVALID passes
        /// the change check and runs the enter handler.
        /// </summary>
        protected GameState gameState = GameState.GS_INVALID;

        public int ConstMaxPlayer
        {
            get
            {
                return this.constMaxPlayer;
            }
        }

        public GameState CurrentGameState
        {
            get
            {
                return this.gameState;
            }
        }

        public GameMenu GameMenu
        {
            get
            {
                return this.gameMenu;
            }
        }

        public float StateTime
        {
            get
            {
                return this.stateTime;
            }
        }

        /// <summary>
        /// Does nothing when the GSN is already waiting, so a repeated sit-down for an overflow
        /// seat cannot add a second entry.
        /// </summary>
        public virtual void AddAWaiter(PlayerInfo playerInfo)
        {
            if (!this.IsAWaiter(playerInfo.GameUserInfo.GSN))
            {
                this.awaiterInfo.Add(playerInfo);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Play mode only: resets the position, hides the loading popup, registers with
            // GameModule, then numbers the seats. SeatIDX must be set before PlayerSitdown,
            // because FindPlayerBySeat matches on it.
            if (Application.isPlaying)
            {
                base.gameObject.transform.localPosition = Vector3.zero;
                PopupLoading.Show(false, 0f);
                SingletonNetwork<GameModule>.Instance.OnAwakeGameMain(this);
                // Each seat's SeatIDX becomes its GetPlayer index, so for these seats
                // FindPlayerSeatIndex and FindPlayerBySeat agree.
                for (int i = 0; i < this.constMaxPlayer; i++)
                {
                    GamePlayer player = this.GetPlayer(i);
                    if (player != null)
                    {
                        player.SeatIDX = i;
                    }
                }
                this.SetupMenu();
                this.SetupSpinLog();
            }
        }

        protected virtual void Start()
        {
            if (Application.isPlaying)
            {
                // Runs after every Awake, so GameModule gets this instance registered again at
                // start, then the tutorial opens at step 0 and each seat is reset for a new hand.
                SingletonNetwork<GameModule>.Instance.OnStartGameMain(this);
                UIBaseLayout<GameTutorial>.Instance.Show(0);
                this.ResetNewGame();
            }
        }

        /// <summary>
        /// Stands up only seats that are both present and valid, and leaves the waiting list
        /// unchanged.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && player.IsValid())
                {
                    player.OnStandUp();
                }
            }
        }

        /// <summary>
        /// There are three routes. In local session mode it loads the local lobby and sends
        /// nothing. If the player may stand up now, it exits at once. Otherwise it asks with an
        /// OK/Cancel popup, and only OK goes on to OnExitGame.
        /// </summary>
        public virtual void ExitGame(EXIT_TYPE reason = EXIT_TYPE.RESERVE_EXIT, RoomID roomID = null, long inviterGSN = 0L, INVITEE_SEAT inviteeSeatType = INVITEE_SEAT.INVITEE_SEAT_NONE)
        {
            this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > resson: " + reason);
            if (SingletonNetwork<Session>.Instance.CurrentState == Session.State.LocalMode)
            {
                SingletonNetwork<SessionConnection>.Instance.LoadLocalLobby();
            }
            else if (this.IsEnablePlayerStandUp(GameDefine.MyGSN))
            {
                this.OnExitGame(reason, roomID, inviterGSN, inviteeSeatType);
            }
            else
            {
                PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.ExitGameWarning", 0f, PopupMessage.Type.OkCancel, UIWidget.Pivot.Center);
                popup.ActionCommand = delegate (PopupMessage.Command command) {
                    // Clears the handler on the first command, so a second command from the same
                    // popup cannot trigger a second exit request.
                    popup.ActionCommand = null;
                    switch (command)
                    {
                    case PopupMessage.Command.Ok:
                        this.OnExitGame(reason, roomID, inviterGSN, inviteeSeatType);
                        return;
                    }
                };
            }
        }

        /// <summary>
        /// Linear search of the waiting list by GSN; an empty list returns false.
        /// </summary>
        public bool IsAWaiter(long GSN)
        {
            for (int i = 0; i < this.awaiterInfo.Count; i++)
            {
                PlayerInfo info = this.awaiterInfo[i];
                if (info.GameUserInfo.GSN == GSN)
                {
                    return true;
                }
            }
            return false;
        }

        public virtual bool IsEnableLocalMode()
        {
            return this.localGameMode;
        }

        /// <summary>
        /// The lookup uses GameDefine.MyGSN. When the local player has no seat, as an observer or
        /// waiter, standing up is allowed and returns true.
        /// </summary>
        public virtual bool IsEnablePlayerStandUp(long GSN)
        {
            GamePlayer player = this.FindPlayer(GameDefine.MyGSN);
            if (player == null)
            {
                return true;
            }
            return player.IsEnableStandUp();
        }

        public bool IsGamePlaying()
        {
            return this.IsSubsetGameState(GameState.GS_CKBM_PLAY);
        }

        /// <summary>
        /// Treats GameState as bit flags: it returns true when the current state and the mask share
        /// at least one set bit, so one mask can cover several states.
        /// </summary>
        public bool IsSubsetGameState(GameState gameState)
        {
            return (0 < (this.gameState & gameState));
        }

        /// <summary>
        /// Sends the requested state as a long in the Game group. The local state changes only
        /// later, when a state-change message arrives.
        /// </summary>
        public void NextFlowStateReq(GameState gameState)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name + $" > state: {gameState.ToString()}, state time: {this.stateTime}");
            GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)TAGID._NextFlowStateReq_Tag, (long) gameState);
        }

        /// <summary>
        /// A state equal to the current one is logged and skipped, so a repeated notification does
        /// not run the leave and enter handlers twice.
        /// </summary>
        public virtual void OnChangeGameState(GameState gameState, float stateTime, long data1, long data2, bool isOnJoin = false)
        {
            if (this.gameState != gameState)
            {
                // Called before gameState is assigned, so OnLeaveGameState still switches on the
                // old state and gets the new one as its argument.
                this.OnLeaveGameState(gameState);
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + $" > state: {gameState.ToString()} from {this.gameState.ToString()}, state time: {stateTime / 1000f}");
                this.gameState = gameState;
                this.stateTime = stateTime / 1000f;
                this.OnEnterGameState(data1, data2, isOnJoin);
            }
            else
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > skip");
            }
        }

        /// <summary>
        /// Unlike Clear, this calls OnClear on every seat that exists, valid or not.
        /// </summary>
        public virtual void OnConnectionClosed()
        {
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if (player != null)
                {
                    player.OnClear();
                }
            }
        }

        /// <summary>
        /// Switches on the state that is already stored. data1 is passed to WaitCanPlay and
        /// WaitGameClear, data2 is used by no case here, and other states do nothing unless a
        /// subclass overrides.
        /// </summary>
        protected virtual void OnEnterGameState(long data1, long data2, bool isOnJoin)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            switch (this.gameState)
            {
                case GameState.GS_START:
                    this.OnEnterStart();
                    break;

                case GameState.GS_WAIT_CANPLAY:
                    this.OnEnterWaitCanPlay(data1);
                    break;

                case GameState.GS_WAIT_GAMECLEAR:
                    this.OnEnterWaitGameClear(data1);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Every valid seat is set to PS_PLAYING when the game starts; empty seats keep their
        /// state.
        /// </summary>
        protected virtual void OnEnterStart()
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && player.IsValid())
                {
                    player.SetState((int)PlayerState.PS_PLAYING);
                }
            }
        }

        protected virtual void OnEnterWaitCanPlay(long autoStart)
        {
        }

        /// <summary>
        /// data1 from the state message is taken as the next dealer GSN. The dealer is updated
        /// first, then every valid seat goes back to PS_WAIT.
        /// </summary>
        protected virtual void OnEnterWaitGameClear(long nextDealerGSN)
        {
            this.UpdateDealer(nextDealerGSN);
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && player.IsValid())
                {
                    player.SetState((int)PlayerState.PS_WAIT);
                }
            }
        }

        /// <summary>
        /// A null roomID is filled from GameDataInfo. The loading popup is shown before the
        /// stand-up request is sent, and this method does not hide it again.
        /// </summary>
        public virtual void OnExitGame(EXIT_TYPE reason = EXIT_TYPE.RESERVE_EXIT, RoomID roomID = null, long inviterGSN = 0L, INVITEE_SEAT inviteeSeatType = INVITEE_SEAT.INVITEE_SEAT_NONE)
        {
            if (roomID == null)
            {
                roomID = Singleton<GameDataInfo>.Instance.GetRoomID(false);
            }
            PopupLoading.Show(true, 0f);
            Msg_ExitStandUp message = new Msg_ExitStandUp
            {
                Reason = (int) reason,
                RoomID = roomID
            };
            GameNetwork.Send(GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._ExitStandUp_Req_Tag, message);
        }

        /// <summary>
        /// Only clears the waiting list; seated players are handled by PlayerStandUp.
        /// </summary>
        public virtual void OnExitRoom(long GSN)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            if (this.IsAWaiter(GSN))
            {
                this.RemoveAWaiter(GSN);
            }
        }

        /// <summary>
        /// Room boss, dealer and betting boss are refreshed from GameDefine first. The client asks
        /// to sit only when a seat is free and the join option is ByPlayer or the player was
        /// invited; otherwise it joins as an observer.
        /// </summary>
        public virtual void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
        {
            this.UpdateRoomBoss(GameDefine.RoomBossGSN);
            this.UpdateDealer(GameDefine.GameInfo.DealerGSN);
            this.UpdateBoss(GameDefine.GameInfo.BettingBossGSN);
            if ((emptySeat >= 0) && ((Singleton<GameDataInfo>.Instance.RoomJoinOption == GameRoomJoinOption.Prority.ByPlayer) || isInvited))
            {
                this.Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > Send: " + RoomADL.TAGID._SitDown_Req_Tag);
                GameNetwork.Send(GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._SitDown_Req_Tag);
            }
            else
            {
                this.OnJoinRoomObserver();
            }
        }

        public virtual void OnJoinRoomObserver()
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        /// <summary>
        /// Switches on the state being left, since gameState still holds it here.
        /// </summary>
        protected virtual void OnLeaveGameState(GameState nextGameState)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            switch (this.gameState)
            {
                case GameState.GS_WAIT_CANPLAY:
                    this.OnLeaveWaitCanPlay();
                    break;

                case GameState.GS_WAIT_GAMECLEAR:
                    this.OnLeaveWaitGameClear();
                    break;

                default:
                    break;
            }
        }

        protected virtual void OnLeaveWaitCanPlay()
        {
        }

        /// <summary>
        /// Leaving WaitGameClear ends any practice round and resets all seats, so each new hand
        /// starts from a reset table.
        /// </summary>
        protected virtual void OnLeaveWaitGameClear()
        {
            GameDefine.IsPracticeGame = false;
            this.ResetNewGame();
        }

        /// <summary>
        /// Only messages of the Game group are handled, each tag by a fixed handler. Tags 1, 2 and
        /// 4 and all other groups are ignored here and left to subclasses.
        /// </summary>
        public virtual void OnRcvMsg(GameAdlGroupID groupID, uint tagID, MemoryStream stream)
        {
            if (groupID == GameAdlGroupID.GAGID_Game)
            {
                switch (tagID)
                {
                    case 0:
                        this.OnRcvGameStateChange(stream);
                        break;

                    case 3:
                        this.OnRcvStartGameAns(stream);
                        break;

                    case 5:
                        this.OnRcvUserLevelExpInfoNtf(stream);
                        break;

                    case 6:
                        this.OnRcvQuestMissionInfoNtf(stream);
                        break;

                    case 7:
                        this.OnRcvQuestExpirationNtf(stream);
                        break;

                    case 8:
                        this.OnRcvDisconnenctGameNtf(stream);
                        break;
                }
            }
        }

        /// <summary>
        /// Only a non-zero error code quits the application, and Unity ignores Application.Quit
        /// inside the editor; a zero code does nothing.
        /// </summary>
        protected void OnRcvDisconnenctGameNtf(MemoryStream stream)
        {
            DisconnectGame_Ntf message = new DisconnectGame_Ntf();
            GameNetwork.Load(message, stream);
            if (message.ErrorCode != 0)
            {
                this.Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > ERRCODE: " + message.ErrorCode);
                Application.Quit();
            }
        }

        protected virtual void OnRcvGameStateChange(MemoryStream stream)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            Msg_GameStateChange message = new Msg_GameStateChange();
            GameNetwork.Load(message, stream);
            // The state is applied before the callback runs, so ActionGameStateChange subscribers
            // already see the new CurrentGameState and StateTime.
            this.OnChangeGameState((GameState) message.State, message.StateTime, message.Data1, message.Data2, false);
            if (this.ActionGameStateChange != null)
            {
                this.ActionGameStateChange(stream);
            }
        }

        protected virtual void OnRcvStartGameAns(MemoryStream stream)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            long data = GameNetwork.GetData(stream);
            // The answer carries one long; any non-zero value turns practice mode on, for example
            // 1 gives true and 0 gives false.
            GameDefine.IsPracticeGame = Convert.ToBoolean(data);
            if (this.ActionStartGame != null)
            {
                this.ActionStartGame(stream);
            }
        }

        protected virtual void OnRcvUserLevelExpInfoNtf(MemoryStream stream)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            UserLevelExpInfo_Ntf message = new UserLevelExpInfo_Ntf();
            GameNetwork.Load(message, stream);
            // Exp always comes from the message. Level, MaxLevel, MinExp and MaxExp are taken from
            // it only on a level-up; otherwise they keep the stored values.
            MyInfo.LevelInfo info = new MyInfo.LevelInfo {
                Exp = message.Exp,
                Level = !message.LevelUpYN ? Singleton<MyInfo>.Instance.Level.Level : message.Level,
                MaxLevel = !message.LevelUpYN ? Singleton<MyInfo>.Instance.Level.MaxLevel : message.MaxLevel,
                MinExp = !message.LevelUpYN ? Singleton<MyInfo>.Instance.Level.MinExp : message.MinExp,
                MaxExp = !message.LevelUpYN ? Singleton<MyInfo>.Instance.Level.MaxExp : message.MaxExp
            };
            // The local named maxLevel holds the level before this update. It is read before Level
            // is replaced, so the checks below can compare old and new values.
            int maxLevel = Singleton<MyInfo>.Instance.Level.Level;
            Singleton<MyInfo>.Instance.Level = info;
            if (message.LevelUpYN)
            {
                bool flag = true;
                // When the old level already equals the new MaxLevel, for example old 50 with
                // MaxLevel 50, the max-level popup is shown instead of the level-up popup.
                if (maxLevel == info.MaxLevel)
                {
                    PopupMaxLevel.Create(false);
                    flag = false;
                }
                if (flag)
                {
                    int newLevel = info.Level;
                    long reward = message.Reward;
                    // Only the first unlocked slot is shown, and an empty list gives an empty
                    // name.
                    string slotName = (message.UnlockedSlots.Count <= 0) ? string.Empty : message.UnlockedSlots[0];
                    PopupLevelup.Create(newLevel, reward, slotName);
                }
                // The review popup opens at levels 10 and 30, and at 50 only when the old level
                // was below MaxLevel; for example old 49 with MaxLevel 60 reaching 50 shows it.
                if ((info.Level == 10) || (info.Level == 30) || ((info.Level == 50) && (maxLevel < info.MaxLevel)))
                {
                    PopupReview.Create(true);
                }
                // The Level5 event is logged only when the NRU flag is set and
                // CommonTools.IsNext24Hour(now, LoginTime) returns false.
                if ((info.Level == 5) && (Singleton<MyInfo>.Instance.NRU && !CommonTools.IsNext24Hour(DateTime.Now, Singleton<MyInfo>.Instance.LoginTime)))
                {
                    SingletonNetwork<UserTracking>.Instance.LogEvent(UserTracking.Event.Level5);
                }
            }
            if (this.ActionUserLevelExpInfoNtf != null)
            {
                this.ActionUserLevelExpInfoNtf(stream);
            }
        }

        /// <summary>
        /// Reads the payload, resets the stored quest status to None, and shows an OK notice with
        /// 10f as its time argument.
        /// </summary>
        protected virtual void OnRcvQuestExpirationNtf(MemoryStream stream)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            QuestInfo_Ntf questInfo_Ntf = new QuestInfo_Ntf();
            GameNetwork.Load(questInfo_Ntf, stream);
            Singleton<QuestInfo>.Instance.QuestDatas.Status = QuestStatus.None;
            PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.QUEST.EXPIRED", 10f, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
        }

        /// <summary>
        /// The first notice creates and opens the quest popup and starts the mission display. Later
        /// ones only refresh it. If CreatePopup gives no GameQuest, gameQuest stays null and the
        /// next notice tries again.
        /// </summary>
        protected virtual void OnRcvQuestMissionInfoNtf(MemoryStream stream)
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
            QuestInfo_Ntf ntf = new QuestInfo_Ntf();
            GameNetwork.Load(ntf, stream);
            Singleton<QuestInfo>.Instance.SetMissionData(ntf.QuestInfo);
            if (this.gameQuest == null)
            {
                this.gameQuest = (SingletonNetwork<PopupBaseSystem>.Instance.CreatePopup("Slot.Quest") as GameQuest);
                if (this.gameQuest != null)
                {
                    PopupLayer nextLayer = SingletonNetwork<PopupBaseSystem>.Instance.NextLayer;
                    this.gameQuest.Open(nextLayer, true);
                }
                Singleton<QuestInfo>.Instance.SetExceptionUpdate(false);
                Singleton<QuestInfo>.Instance.UpdateGameMission();
            }
            else
            {
                Singleton<QuestInfo>.Instance.UpdateGameMissionInfo();
            }
        }

        public virtual void OnSitDownReject()
        {
        }

        public virtual void OnUpdateRoomInfo()
        {
            Log(System.Reflection.MethodBase.GetCurrentMethod().Name);
        }

        public virtual void PlayerSitdown(PlayerInfo playerInfo)
        {
            this.PlayerSitdown(playerInfo, false);
        }

        /// <summary>
        /// There are three outcomes by seat number. A negative seat is logged and dropped. A seat
        /// at or past constMaxPlayer goes to the waiting list; for example, with 5 seats, seat 5
        /// waits. Any other seat removes the player from the waiting list first and then seats
        /// them.
        /// </summary>
        public virtual void PlayerSitdown(PlayerInfo playerInfo, bool isOnJoin)
        {
            int num = playerInfo.Seat;
            if (num < 0)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can not find proper seat: " + num);
            }
            else if (num >= this.constMaxPlayer)
            {
                this.AddAWaiter(playerInfo);
            }
            else
            {
                if (this.IsAWaiter(playerInfo.GameUserInfo.GSN))
                {
                    this.RemoveAWaiter(playerInfo.GameUserInfo.GSN);
                }
                GamePlayer player = this.FindPlayerBySeat(num);
                if (player == null)
                {
                    Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can not find a player");
                }
                else if (player.IsValid())
                {
                    Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > invalid player infomation");
                }
                else
                {
                    player.OnSitDown(playerInfo, isOnJoin);
                    // IsPlayerMe is set only when the seated GSN is the local player's.
                    if (GameDefine.MyGSN == playerInfo.GameUserInfo.GSN)
                    {
                        GameDefine.IsPlayerMe = true;
                    }
                }
            }
        }

        public void PlayerStandUp(long GSN)
        {
            this.PlayerStandUp(GSN, false);
        }

        /// <summary>
        /// A waiting player is only removed from the list. For a seated player the found GSN is
        /// checked again before OnStandUp, and IsPlayerMe is cleared when it is the local player.
        /// </summary>
        public virtual void PlayerStandUp(long GSN, bool exitRoom)
        {
            if (this.IsAWaiter(GSN))
            {
                this.RemoveAWaiter(GSN);
            }
            else
            {
                GamePlayer player = this.FindPlayer(GSN);
                if (player == null)
                {
                    Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can not find a player");
                }
                else if (player.GSN != GSN)
                {
                    Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can not find a player");
                }
                else
                {
                    player.OnStandUp();
                    if (GSN == GameDefine.MyGSN)
                    {
                        GameDefine.IsPlayerMe = false;
                    }
                }
            }
        }

        /// <summary>
        /// Removes only the first entry with the GSN. Because AddAWaiter refuses duplicates, that
        /// is the only one; a missing GSN changes nothing.
        /// </summary>
        public virtual void RemoveAWaiter(long GSN)
        {
            int index = 0;
            while (index < this.awaiterInfo.Count)
            {
                PlayerInfo item = this.awaiterInfo[index];
                if (item.GameUserInfo.GSN == GSN)
                {
                    this.awaiterInfo.Remove(item);
                    return;
                }
                index++;
            }
        }

        /// <summary>
        /// Calls OnResetNewGame on every seat that exists, valid or not.
        /// </summary>
        protected virtual void ResetNewGame()
        {
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if (player != null)
                {
                    player.OnResetNewGame();
                }
            }
        }

        /// <summary>
        /// With exitRoom only the balance is updated from the given money; otherwise the seat's
        /// whole PlayerInfo is replaced.
        /// </summary>
        public virtual void SetPlayerInfo(PlayerInfo playerInfo, bool exitRoom)
        {
            GamePlayer player = this.FindPlayer(playerInfo.GameUserInfo.GSN);
            if (player == null)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > can not find a player");
            }
            else if (exitRoom)
            {
                player.Balance = playerInfo.GameUserInfo.Money;
            }
            else
            {
                player.PI = playerInfo;
            }
        }

        /// <summary>
        /// Always reports the key as handled, whether the exit ran at once or is waiting on the
        /// confirmation popup.
        /// </summary>
        public virtual bool OnKeyUpEscape()
        {
            ExitGame(EXIT_TYPE.RESERVE_EXIT, null, 0L, INVITEE_SEAT.INVITEE_SEAT_NONE);
            return true;
        }

        /// <summary>
        /// Shows or hides the inspector-set loadingPopup when there is one, and otherwise the
        /// shared PopupLoading.
        /// </summary>
        public void ShowLoading(bool show)
        {
            if (this.loadingPopup == null)
            {
                PopupLoading instance = PopupLoading.Show(show, 0f);
            }
            else if (show)
            {
                this.loadingPopup.Open(null, true);
            }
            else
            {
                this.loadingPopup.Close();
            }
        }

        public virtual void ShowSettings()
        {
            PopupSettings.Create();
        }

        public virtual void ShowPayTable()
        {
        }

        /// <summary>
        /// The menu popup is created once and reused. Open runs before Initialize, so the colours
        /// are applied to a menu that is already open.
        /// </summary>
        protected void SetupMenu()
        {
            if (string.IsNullOrEmpty(this.menuPopupName))
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + " > SKIPPED to display the menu popup");
            }
            else
            {
                PopupLayer nextLayer = SingletonNetwork<PopupBaseSystem>.Instance.NextLayer;
                if (this.gameMenu == null)
                {
                    this.gameMenu = (SingletonNetwork<PopupBaseSystem>.Instance.CreatePopup(this.menuPopupName) as GameMenu);
                }
                if (this.gameMenu != null)
                {
                    this.gameMenu.Open(nextLayer, true);
                    this.gameMenu.Initialize(this.backgroundColor, this.foregroundColor, this.textColor);
                }
            }
        }

        /// <summary>
        /// Returns the GetPlayer index, not SeatIDX; both match after Awake. A GSN of zero or below
        /// returns -1 even if a seat's GSN is 0.
        /// </summary>
        public int FindPlayerSeatIndex(long GSN)
        {
            if (GSN <= 0L)
            {
                return -1;
            }
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && (player.GSN == GSN))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Base version has no seats and returns null for every index; derived tables override it
        /// to expose their players.
        /// </summary>
        public virtual GamePlayer GetPlayer(int index)
        {
            return null;
        }

        public int GetPlayerCount()
        {
            int num = 0;
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && player.IsValid())
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Counts valid seats whose PlayerInfo is not marked as a bot; PI is read only after the
        /// validity check passes.
        /// </summary>
        public int GetPlayerCountExceptBot()
        {
            int num = 0;
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if (((player != null) && player.IsValid()) && !player.PI.GameUserInfo.IsBot)
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Counts by IsPlaying alone, without an IsValid check.
        /// </summary>
        public int GetPlayingPlayerCount()
        {
            int num = 0;
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && player.IsPlaying())
                {
                    num++;
                }
            }
            return num;
        }

        public virtual void UpdateBoss(long bossGSN)
        {
        }

        /// <summary>
        /// Compares against GameInfo.DealerGSN but writes GameDefine.DealerGSN, and logs only when
        /// the values differ.
        /// </summary>
        public virtual void UpdateDealer(long dealerGSN)
        {
            if (GameDefine.GameInfo.DealerGSN != dealerGSN)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + $" > GSN({dealerGSN}) from GSN({GameDefine.DealerGSN})");
                GameDefine.DealerGSN = dealerGSN;
            }
        }

        /// <summary>
        /// Acts as a toggle: when the player is already registered for the same reqType, 0 is
        /// written instead; for example, a second request of type 2 sets 0.
        /// </summary>
        public virtual void UpdateExitRegist(long GSN, int reqType)
        {
            GamePlayer player = this.FindPlayer(GSN);
            if (player != null)
            {
                if (player.IsExitRegist(reqType))
                {
                    reqType = 0;
                }
                player.SetExitRegist(reqType);
            }
        }

        /// <summary>
        /// Writes and logs only on a change, so repeated calls with the same GSN stay silent.
        /// </summary>
        public virtual void UpdateRoomBoss(long roomBossGSN)
        {
            if (GameDefine.RoomBossGSN != roomBossGSN)
            {
                Log(System.Reflection.MethodBase.GetCurrentMethod().Name + $" > GSN({roomBossGSN}) from GSN({GameDefine.RoomBossGSN})");
                GameDefine.RoomBossGSN = roomBossGSN;
            }
        }

        protected virtual void Update()
        {
        }

        /// <summary>
        /// Ignores GSNs of zero or below, so an empty seat that holds GSN 0 is never returned;
        /// otherwise the first seat with that GSN wins.
        /// </summary>
        public GamePlayer FindPlayer(long GSN)
        {
            if (GSN <= 0L)
            {
                return null;
            }
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && (player.GSN == GSN))
                {
                    return player;
                }
            }
            return null;
        }

        public GamePlayer FindPlayerBySeat(int seat)
        {
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                GamePlayer player = this.GetPlayer(i);
                if ((player != null) && (player.SeatIDX == seat))
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>
        /// Walks the seats in a circle starting after the given seat. With 4 seats and the player
        /// at index 2, it visits 3, 0, 1 and then 2, so the player itself is returned when no other
        /// seat qualifies. With bPlaying set, only playing seats count.
        /// </summary>
        protected GamePlayer FindNextPlayer(long GSN, bool bPlaying)
        {
            int index = this.FindPlayerSeatIndex(GSN);
            if (index < 0)
            {
                return null;
            }
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                if (++index >= this.constMaxPlayer)
                {
                    index = 0;
                }
                GamePlayer player = this.GetPlayer(index);
                if (((player != null) && player.IsValid()) && (!bPlaying || player.IsPlaying()))
                {
                    return player;
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of FindNextPlayer going backwards. With 4 seats and the player at index 0, it
        /// visits 3, 2, 1 and 0, wrapping from -1 to constMaxPlayer - 1.
        /// </summary>
        protected GamePlayer FindPrevPlayer(long GSN, bool bPlaying)
        {
            int index = this.FindPlayerSeatIndex(GSN);
            if (index < 0)
            {
                return null;
            }
            for (int i = 0; i < this.constMaxPlayer; i++)
            {
                if (--index < 0)
                {
                    index = this.constMaxPlayer - 1;
                }
                GamePlayer player = this.GetPlayer(index);
                if (((player != null) && player.IsValid()) && (!bPlaying || player.IsPlaying()))
                {
                    return player;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns true as soon as the balance is short, while the popup is still open. On OK it
        /// opens the charge-up popup and then starts leaving the game; Cancel only closes the
        /// popup.
        /// </summary>
        protected bool NotEnoughMoney(long betMoney)
        {
            if (Singleton<MyInfo>.Instance.Balance < betMoney)
            {
                PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.NotEnoughMoney.Title", "POPUP.MESSAGE.NotEnoughMoney", 0f, PopupMessage.Type.OkCancel, UIWidget.Pivot.Center);
                popup.ActionCommand = delegate (PopupMessage.Command command) {
                    popup.ActionCommand = null;
                    switch (command)
                    {
                    case PopupMessage.Command.Ok:
                        PopupChargeup.Create(true);
                        this.ExitGame(EXIT_TYPE.RESERVE_EXIT, null, 0L, INVITEE_SEAT.INVITEE_SEAT_NONE);
                        return;
                    }
                };
                return true;
            }
            return false;
        }
        #region SpinLog
        /// <summary>
        /// Counts spins per account. It is loaded from PlayerPrefs at Awake and stored under a key
        /// built from the local GSN.
        /// </summary>
        int SpinLogCount { get; set; }

        string SpinLogKey
        {
            get
            {
                return "spinlog-" + Singleton<MyInfo>.Instance.GSN;
            }
        }

        void SetupSpinLog()
        {
            SpinLogCount = PlayerPrefs.GetInt(SpinLogKey, 0);
        }

        /// <summary>
        /// Each call below 300 adds one and saves it at once. The Spin300 event can fire only on
        /// the call that reaches exactly 300, and only when the NRU and 24-hour checks pass. After
        /// that, further calls do nothing, so the event is never sent again for that GSN.
        /// </summary>
        public void SpinLog()
        {
            if (SpinLogCount < 300)
            {
                PlayerPrefs.SetInt(SpinLogKey, ++SpinLogCount);
                if (SpinLogCount == 300)
                {
                    if (Singleton<MyInfo>.Instance.NRU && !CommonTools.IsNext24Hour(DateTime.Now, Singleton<MyInfo>.Instance.LoginTime))
                    {
                        SingletonNetwork<UserTracking>.Instance.LogEvent(UserTracking.Event.Spin300);
                    }
                }
            }
        }
        #endregion
    }
}
