/*
 * Routes room-level game server messages for the current game scene and manages the session
 * lifecycle around it. LoadGame sets OnRcvGameData as the game-data handler, subscribes to
 * connection loss, clears shared state and loads the scene chosen from the room's SSN and
 * category; UnLoadGame detaches both and clears state again. After the scene's GameMain calls
 * OnAwakeGameMain and then OnStartGameMain, the module requests the room info. Each incoming
 * message is read as a group id and tag id, dropped while GameNetwork is not ready, and then
 * either handled here (room group) or passed to GameMain. Room handlers update GameDefine,
 * GameDataInfo, Observers and GameMain, and most then invoke a matching public Action with the
 * same stream, while exits converge on OnExitRoom.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using Thrift.Protocol;
using UnityEngine;
using UnityEngine.SceneManagement;
using EVDALIX.DataPool;
using EVDALIX.Popup;
using EVDALIX.Tools;
using ELTATEC;

namespace EVDALIX.Games
{
    public sealed class GameModule : BaseSystem<GameModule>
    {
        /// <summary>
        /// Assigned by OnAwakeGameMain; OnStartGameMain only proceeds when it is called with this
        /// same instance.
        /// </summary>
        public GameMain GameMain { get; set; }   // 메인 게임
        /// <summary>
        /// Replaced wholesale on RoomInfo_OnJoin, appended on RoomJoinNtf, shrunk on RoomExitNtf
        /// and emptied by UnLoadGame.
        /// </summary>
        public List<ELTATEC.Room.ObserverInfo> Observers { get; set; } = new List<ELTATEC.Room.ObserverInfo>();

        /// <summary>
        /// These hooks run after this module's own handling and receive the same stream, positioned
        /// wherever that handler's reads stopped; OnRcvGameData disposes the stream when dispatch
        /// returns, so subscribers must read it synchronously and not keep it.
        /// </summary>
        public Action<MemoryStream> ActionNtfError = null;
        public Action<MemoryStream> ActionRoomInfoOnJoin = null;
        public Action<MemoryStream> ActionSitDownReject = null;
        public Action<MemoryStream> ActionPlayerInfoOnSitDown = null;
        public Action<MemoryStream> ActionNtfStandUp = null;
        public Action<MemoryStream> ActionRoomJoinNtf = null;
        public Action<MemoryStream> ActionDisconnectPlayer = null;
        public Action<MemoryStream> ActionReconnectPlayer = null;
        public Action<MemoryStream> ActionExit = null;
        public Action<MemoryStream> ActionRegistExitStandUp = null;
        public Action<MemoryStream> ActionRoomExitNtf = null;
        public Action<MemoryStream> ActionForceExit = null;
        public Action<MemoryStream> ActionMismatchVersion = null;
        public Action<MemoryStream> ActionChangeMoneyNtfFromBilling = null;
        public Action<MemoryStream> ActionChangeMoneyNtfFromCMS = null;
        public Action<MemoryStream> ActionPlayerInfoOnStandUpDBSave = null;
        public Action<MemoryStream> ActionPMSNotice = null;
        public Action<MemoryStream> ActionOccurExtMoney = null;
		
		/// <summary>
		/// Extended-balance data staged by OnRcvOccurExtMoney and applied later by CheckExtBalance;
		/// LoadGame discards any pending value so it cannot carry into a new room.
		/// </summary>
		MyInfo.AssetInfo delayExtBalance = null;

        /// <summary>
        /// Resets static game defines, network state and the last-played room before the base
        /// initialization, so the module starts with no room remembered.
        /// </summary>
        public override void Initialize()
        {
            GameDefine.Clear();
            GameNetwork.Clear();

            // 이전에 플레이 한 룸 정보 초기화
            Singleton<GameDataInfo>.Instance.Clear();
            // A fresh RoomID is stored rather than null, so code reading LastRoomID after
            // Initialize gets an object.
            Singleton<GameDataInfo>.Instance.LastRoomID = new ELTATEC.RoomID();

            base.Initialize();
        }

        /// <summary>
        /// Pair each LoadGame with an UnLoadGame: ActionGameData is replaced by assignment, but
        /// ActionConnectionClosed uses +=, so each call adds one subscription and UnLoadGame's -=
        /// removes only one.
        /// </summary>
        public void LoadGame(ELTATEC.RoomID roomID, System.Action<bool> callback)
        {
            SingletonNetwork<SessionGame>.Instance.ActionGameData = this.OnRcvGameData;
            SingletonNetwork<SessionConnection>.Instance.ActionConnectionClosed += OnConnectionClosed;

            GameNetwork.Clear();
            GameDefine.Clear();
			
			delayExtBalance = null;

            if (GameMain != null)
            {
                GameMain.Clear();
            }

            // The SSN and category select the scene; an empty name reports false to the callback
            // and nothing else is loaded or shown.
            ELTATEC.NEMOGameSSN ssn = (ELTATEC.NEMOGameSSN)roomID.SSN;
            string sceneName = GameTools.GameSceneName(ssn, (uint)roomID.Category);
            if (string.IsNullOrEmpty(sceneName))
            {
                Log(MethodBase.GetCurrentMethod().Name + " > could not found the scene: " + sceneName);
                if (callback != null) callback(false);
                return;
            }
            // Three cases: the target scene is already active and is reloaded in place; a loading
            // popup is already visible and is reused; otherwise a new popup is created. In the
            // first two, callback(true) is invoked right after the load call returns, whereas in
            // the third it comes from the popup's failed or loaded event.
            if (SceneManager.GetActiveScene().name.Equals(sceneName))
            {
                CommonTools.LoadScene(sceneName, false, true);
                if (callback != null) callback(true);
            }
            else if (PopupLoadingScene.IsVisible)
            {
                PopupLoadingScene.Instance.SceneLoad();
                if (callback != null) callback(true);
            }
            else
            {
                PopupLoadingScene popup = PopupLoadingScene.Create(sceneName, CommonTools.SceneVersion(sceneName), true);
                popup.ActionFailed = (string loadedScene) => { if (callback != null) callback(false); };
                popup.ActionSceneLoad = (string loadedScene) => { if (callback != null) callback(true); };
            }
        }

        /// <summary>
        /// Reverses LoadGame's handler registrations and clears room data, network state and
        /// observers; it always returns true.
        /// </summary>
        public bool UnLoadGame()
        {
            GameDefine.Clear();
            SingletonNetwork<SessionGame>.Instance.ActionGameData = null;
            SingletonNetwork<SessionConnection>.Instance.ActionConnectionClosed -= OnConnectionClosed;

            Singleton<GameDataInfo>.Instance.Clear();
            GameNetwork.Clear();
            this.Observers.Clear();

            return true;
        }

        /// <summary>
        /// Connection loss is forwarded to the scene only while a GameMain is registered; otherwise
        /// it is ignored.
        /// </summary>
        private void OnConnectionClosed(object msg)
        {
            if (this.GameMain != null)
            {
                this.GameMain.OnConnectionClosed();
            }
        }

        /// <summary>
        /// Must come before OnStartGameMain, which compares its argument against the instance
        /// stored here.
        /// </summary>
        public void OnAwakeGameMain(GameMain gameMain)
        {
            this.GameMain = gameMain;
            GameNetwork.Setup();
        }

        public void OnStartGameMain(GameMain gameMain)
        {
            // A start call from a GameMain other than the last awakened one is ignored, so a stale
            // scene object cannot request room info.
            if (this.GameMain != gameMain) return;

            Log(MethodBase.GetCurrentMethod().Name + " > Send > RoomADL.TAGID._RoomInfo_OnJoin");
            // The reply arrives later through OnRcvGameData and is handled by OnRcvRoomInfoOnJoin;
            // the send result is not checked.
            bool ret = GameNetwork.Send(ELTATEC.GameAdlGroupID.GAGID_Room, (uint)RoomADL.TAGID._RoomInfo_OnJoin, (uint)RoomADL.HASH._RoomInfo_OnJoin);
        }

        public void OnRcvGameData(System.Object msg)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ForwardFromRoomContents forward = msg as ForwardFromRoomContents;

            // The forwarded payload starts with two header values, group id then tag id, read in
            // that order; the message body follows them.
            using (MemoryStream stream = new MemoryStream(forward.ContentsMessage))
            {
                stream.Position = 0;

                ELTATEC.GameAdlGroupID groupID = (ELTATEC.GameAdlGroupID)GameNetwork.GetData32(stream);
                uint tagID = (uint)GameNetwork.GetData32(stream);

                // Messages that arrive while GameNetwork is not ready are logged and discarded,
                // not queued, so anything sent before readiness is lost.
                if (GameNetwork.AreYouReady == false)
                {
                    Log(MethodBase.GetCurrentMethod().Name + string.Format(" > GameMsg has been filtered : GroupID({0}), TagID({1})", groupID.ToString(), tagID.ToString()));
                    return;
                }

                // Room-group tags are handled here and any room tag without a case is silently
                // ignored; other groups go to GameMain with the stream positioned just after the
                // header.
                if (groupID == ELTATEC.GameAdlGroupID.GAGID_Room)
                {
                    switch (tagID)
                    {
                        case (uint)RoomADL.TAGID._NtfError: OnRcvNtfError(stream); break;
                        case (uint)RoomADL.TAGID._RoomInfo_OnJoin: OnRcvRoomInfoOnJoin(stream); break;
                        case (uint)RoomADL.TAGID._SitDownReject: OnRcvSitDownReject(stream); break;
                        case (uint)RoomADL.TAGID._PlayerInfo_OnSitDown: OnRcvPlayerInfoOnSitDown(stream); break;
                        case (uint)RoomADL.TAGID._NtfStandUp: OnRcvNtfStandUp(stream); break;
                        case (uint)RoomADL.TAGID._RoomJoinNtf: OnRcvRoomJoinNtf(stream); break;
                        case (uint)RoomADL.TAGID._DisconnectPlayer: OnRcvDisconnectPlayer(stream); break;
                        case (uint)RoomADL.TAGID._ReconnectPlayer: OnRcvReconnectPlayer(stream); break;
                        case (uint)RoomADL.TAGID._Exit: OnRcvExit(stream); break;
                        case (uint)RoomADL.TAGID._NtfRegistExitStandUp: OnRcvNtfRegistExitStandUp(stream); break;
                        case (uint)RoomADL.TAGID._RoomExitNtf: OnRcvRoomExitNtf(stream); break;
                        case (uint)RoomADL.TAGID._ForceExit: OnRcvForceExit(stream); break;
                        case (uint)RoomADL.TAGID._MISMATCH_VERSION: OnRcvMismatchVersion(stream); break;
                        case (uint)RoomADL.TAGID._ChangeMoneyNtfFromBilling: OnRcvChangeMoneyNtfFromBilling(stream); break;
                        case (uint)RoomADL.TAGID._OCCUR_EXTMONEY: OnRcvOccurExtMoney(stream); break;
                        case (uint)RoomADL.TAGID._PlayerInfoOnStandUpDBSAVE: OnRcvPlayerInfoOnStandUpDBSave(stream); break;
                        case (uint)RoomADL.TAGID._PMS_NOTICE: OnRcvPMSNotice(stream); break;
                        case (uint)RoomADL.TAGID._SLOT_MAINTENANCENOTICE: OnRcvSlotMaintenance(stream); break;
                    }
                }
                else
                {
                    // Without a registered GameMain, non-room messages are dropped.
                    if (this.GameMain != null)
                    {
                        GameMain.OnRcvMsg(groupID, tagID, stream);
                    }
                }
            }
        }

        /// <summary>
        /// Reads one value from the stream, converts it through int to a result code, formats that
        /// code into the localized error text shown in the popup, then forwards to the hook.
        /// </summary>
        private void OnRcvNtfError(MemoryStream stream)
        {
            // 에러 발생
            ELTATEC.RESULT_CODE errorCode = (ELTATEC.RESULT_CODE)(int)GameNetwork.GetData(stream);
            Log(MethodBase.GetCurrentMethod().Name + " > error code: " + errorCode);

            PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Error.Title",
                string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.Game.Error"), errorCode), 0, PopupMessage.Type.Ok, UIWidget.Pivot.Center);

            if (ActionNtfError != null) ActionNtfError(stream);
        }

        private void OnRcvRoomInfoOnJoin(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_RoomInfo_OnJoin msg = new ELTATEC.Room.Msg_RoomInfo_OnJoin();
            // Load fills the message from the stream's current position, just after the header.
            GameNetwork.Load(msg, stream);

            // Only MyInfo and the room info are stored before OnUpdateRoomInfo runs; GameInfo, the
            // room boss, the practice and reconnect flags and Categories are assigned after it.
            GameDefine.MyInfo = msg.MyInfo;

            // 유저가 들어가 있는 게임방 정보 셋팅
            bool ret = Singleton<GameDataInfo>.Instance.SetGameRoomInfo(msg.RoomInfo);

            this.GameMain.OnUpdateRoomInfo();

            Log(MethodBase.GetCurrentMethod().Name + string.Format(" > RoomID : SSN({0}), Categroy({1}), Index({2})", msg.RoomInfo.RoomID.SSN, msg.RoomInfo.RoomID.Category, msg.RoomInfo.RoomID.Index));

            GameDefine.GameInfo = msg.GameInfo;
            GameDefine.RoomBossGSN = msg.RoomBossGSN;
            // The server sends these flags as numbers; Convert.ToBoolean turns any nonzero value
            // into true.
            GameDefine.IsPracticeGame = Convert.ToBoolean(msg.PlayingPractice);
            GameDefine.IsReconnect = Convert.ToBoolean(msg.IsReconnect);
            GameDefine.Categories = msg.Categories;

            // Seated players are placed first through the join-time sit-down path (second argument
            // true), then waiting players are added, both in message order.
            for (int i = 0; i < msg.PlayerInfos.Count; ++i)
            {
                ELTATEC.Room.PlayerInfo playerInfo = msg.PlayerInfos[i];
                GameMain.PlayerSitdown(playerInfo, true);
            }
            for (int i = 0; i < msg.AWaiterInfos.Count; ++i)
            {
                ELTATEC.Room.PlayerInfo playerInfo = msg.AWaiterInfos[i];
                GameMain.AddAWaiter(playerInfo);
            }

            // The observer list is replaced by the message's list, discarding any entries gathered
            // earlier.
            Observers = msg.ObserverInfos;

            // The state is first forced to GS_INVALID with time -1, then set to the server's state
            // and time, so the second call always starts from GS_INVALID even when the server
            // state equals the one GameMain already holds.
            GameMain.OnChangeGameState(GameState.GS_INVALID, -1, 0, 0, false);
            GameMain.OnChangeGameState((GameState)msg.GameState, msg.GameStateTime, 0, 0, true);

            GameMain.OnJoinRoom(msg.EmptySeat, msg.IsReconnect, false);

            // 머니 부족 체크
            PopupExceedBalance.Create(false);

            if (ActionRoomInfoOnJoin != null) ActionRoomInfoOnJoin(stream);
        }

        private void OnRcvSitDownReject(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // For any code except INVITERISPLAYING a popup is shown whose message key is the base
            // key plus the code's enum name, so each code maps to its own localized entry;
            // INVITERISPLAYING shows nothing.
            ELTATEC.RESULT_CODE eResult = (ELTATEC.RESULT_CODE)(int)GameNetwork.GetData(stream);
            if (eResult != ELTATEC.RESULT_CODE.GRC_ERR_SITDOWN_INVITERISPLAYING)
            {
                PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.Game.SitDownReject" + eResult.ToString(), 10, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                popup.ActionCommand = command => {
                    // The handler clears itself first so a repeated command cannot run it twice;
                    // the same pattern is used by every popup callback here.
                    popup.ActionCommand = null;
                    this.GameMain.OnSitDownReject();
                };
            }
            // Observer mode starts right away, independently of whether the popup was shown or
            // confirmed.
            if (this.GameMain != null) this.GameMain.OnJoinRoomObserver();
            if (ActionSitDownReject != null) ActionSitDownReject(stream);
        }

        private void OnRcvPlayerInfoOnSitDown(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            ELTATEC.Room.Msg_PlayerInfo_OnSitDown msg = new ELTATEC.Room.Msg_PlayerInfo_OnSitDown();
            GameNetwork.Load(msg, stream);
            if (this.GameMain != null)
            {
                // Besides the seated player, the message carries the current room boss, dealer and
                // betting boss, and all three are refreshed after the seat is applied.
                GameMain.PlayerSitdown(msg.PlayerInfo);
                GameMain.UpdateRoomBoss(msg.RoomBossGSN);
                GameMain.UpdateDealer(msg.NowDealerGSN);
                GameMain.UpdateBoss(msg.BettingBossGSN);
            }
            if (ActionPlayerInfoOnSitDown != null) ActionPlayerInfoOnSitDown(stream);
        }

        private void OnRcvNtfStandUp(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            ELTATEC.Room.Msg_Ntf_StandUp msg = new ELTATEC.Room.Msg_Ntf_StandUp();
            bool ret = GameNetwork.Load(msg, stream);
            if (this.GameMain != null)
            {
                // The ExitRoom flag is passed with the GSN so GameMain can tell a stand-up that
                // also leaves the room; the three role holders are then refreshed as on sit-down.
                GameMain.PlayerStandUp(msg.StandUpGSN, msg.ExitRoom);
                GameMain.UpdateRoomBoss(msg.RoomBossGSN);
                GameMain.UpdateDealer(msg.NowDealerGSN);
                GameMain.UpdateBoss(msg.BettingBossGSN);
            }
            if (ActionNtfStandUp != null) ActionNtfStandUp(stream);
        }

        private void OnRcvRoomJoinNtf(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_RoomJoinExit_Ntf msg = new ELTATEC.Room.Msg_RoomJoinExit_Ntf();
            bool ret = GameNetwork.Load(msg, stream);

            // Appended without a duplicate check, so a repeated join notice for the same GSN adds
            // a second entry.
            Observers.Add(msg.ObserverInfo);

            if (ActionRoomJoinNtf != null) ActionRoomJoinNtf(stream);
        }
		
        private void OnRcvDisconnectPlayer(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            // Reads only a GSN; if GameMain is missing or the GSN is not seated, nothing changes
            // but the hook is still invoked.
            long GSN = GameNetwork.GetData(stream);

            if (this.GameMain != null)
            {
                GamePlayer player = GameMain.FindPlayer(GSN);
                if (player != null)
                {
                    player.SetDisconnect(true);
                }
            }
            if (ActionDisconnectPlayer != null) ActionDisconnectPlayer(stream);
        }
		
        private void OnRcvReconnectPlayer(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            // Mirror of the disconnect handler, clearing the disconnect mark on the matching
            // player.
            long GSN = GameNetwork.GetData(stream);

            if (this.GameMain != null)
            {
                GamePlayer player = GameMain.FindPlayer(GSN);
                if (player != null)
                {
                    player.SetDisconnect(false);
                }
            }
            if (ActionReconnectPlayer != null) ActionReconnectPlayer(stream);
        }
		
        private void OnRcvExit(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_ExitStandUp msg = new ELTATEC.Room.Msg_ExitStandUp();
            bool ret = GameNetwork.Load(msg, stream);

            // 방에서 유저 퇴장
            // 나 자신을 포함하여 모든 유저들이 실제로 방에서 나가는 경우 임.
            OnExitRoom((ELTATEC.Room.EXIT_TYPE)msg.Reason, GameDefine.MyGSN, msg.RoomID);

            if (ActionExit != null)
            {
                ActionExit(stream);
            }
        }

        private void OnRcvNtfRegistExitStandUp(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            // A GSN and then an int are read in that order and passed together to GameMain.
            long GSN = GameNetwork.GetData(stream);
            int intReserved = (int)GameNetwork.GetData(stream);

            if (this.GameMain != null)
            {
                GameMain.UpdateExitRegist(GSN, intReserved);
            }
            if (ActionRegistExitStandUp != null) ActionRegistExitStandUp(stream);
        }

        private void OnRcvRoomExitNtf(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_RoomJoinExit_Ntf msg = new ELTATEC.Room.Msg_RoomJoinExit_Ntf();
            bool ret = GameNetwork.Load(msg, stream);

            // Removes the observer whose GSN matches the notice, then runs the exit path with that
            // GSN, which returns to the lobby only when it equals MyGSN.
            Observers.Remove(Observers.Find(x => x.GSN == msg.ObserverInfo.GSN));

            OnExitRoom(ELTATEC.Room.EXIT_TYPE.EXIT_NORMAL, msg.ObserverInfo.GSN);

            if (ActionRoomExitNtf != null) ActionRoomExitNtf(stream);
        }
		
		private void OnRcvForceExit(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Error.Title", "POPUP.MESSAGE.Game.Error.ForceExit", 0, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
            // The exit waits until the popup is confirmed. OnExitRoom runs while GameNetwork is
            // still ready, so it reaches the lobby return in its FORCEEXIT case.
            popup.ActionCommand = command => {
                popup.ActionCommand = null;
                this.OnExitRoom(ELTATEC.Room.EXIT_TYPE.EXIT_FORCEEXIT, GameDefine.MyGSN);
                GameNetwork.Clear();
            };
            if (ActionForceExit != null) ActionForceExit(stream);
		}
		
		private void OnRcvMismatchVersion(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // Same flow as a forced exit: the popup waits for confirmation, then exits with the
            // FORCEEXIT reason and clears the network.
            PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Error.Title", "POPUP.MESSAGE.Game.Error.MismatchVersion", 0, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
            popup.ActionCommand = command => {
                popup.ActionCommand = null;
                this.OnExitRoom(ELTATEC.Room.EXIT_TYPE.EXIT_FORCEEXIT, GameDefine.MyGSN);
                GameNetwork.Clear();
            };
            if (ActionMismatchVersion != null) ActionMismatchVersion(stream);
		}

        private void OnRcvChangeMoneyNtfFromBilling(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_ChangeMoneyNtfFromBilling msg = new ELTATEC.Room.Msg_ChangeMoneyNtfFromBilling();
            GameNetwork.Load(msg, stream);

            // Only billing notices for the local player are applied; others return early and do
            // not reach the hook.
            if (msg.GSN != GameDefine.MyGSN)
            {
                Log(MethodBase.GetCurrentMethod().Name + string.Format(" > GSN({0}) is not me", msg.GSN));
                return;
            }

            if (this.GameMain != null)
            {
                // If the local player is seated, the new money goes onto that player; otherwise it
                // is stored in GameDefine and MyInfo. With no GameMain neither is updated, though
                // the hook still fires.
                GamePlayer player = this.GameMain.FindPlayer(msg.GSN);
                if (player != null)
                {
                    player.Balance = msg.Money;
                    player.PI.GameUserInfo.FGameMoney = msg.FGameMoney;
                }
                else
                {
                    GameDefine.FirstGameMoney = msg.FGameMoney;
                    Singleton<MyInfo>.Instance.Balance = msg.Money;
                }
            }
            if (ActionChangeMoneyNtfFromBilling != null) ActionChangeMoneyNtfFromBilling(stream);
        }

        private void OnRcvOccurExtMoney(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            ELTATEC.Room.Msg_OccurExtMoney msg = new ELTATEC.Room.Msg_OccurExtMoney();
            bool ret = GameNetwork.Load(msg, stream);

            // The balance is captured from MyInfo when the notice arrives, not when it is applied;
            // a second notice before CheckExtBalance overwrites this one.
            delayExtBalance = new MyInfo.AssetInfo
            {
                Balance = Singleton<MyInfo>.Instance.Balance,
                BalanceLimit = msg.LimitMoney,
                BalanceExtra = msg.ExtDMoney,
                ExtExpireDate = CommonTools.UTCToDateTime(msg.ExtMoneyEndDate),
            };
            
            if (ActionOccurExtMoney != null) ActionOccurExtMoney(stream);
        }
		
		/// <summary>
		/// Applies the staged asset at most once: it replaces MyInfo.Asset whole, shows the balance
		/// popup and clears the stage, so later calls do nothing until another notice arrives.
		/// </summary>
		public void CheckExtBalance()
		{
            if (delayExtBalance != null)
            {
                Singleton<MyInfo>.Instance.Asset = delayExtBalance;
                PopupExceedBalance popup = PopupExceedBalance.Create(false);
                delayExtBalance = null;
            }
		}

        private void OnRcvChangeMoneyNtfFromCMS(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            if (ActionChangeMoneyNtfFromCMS != null) ActionChangeMoneyNtfFromCMS(stream);
        }

        private void OnRcvPlayerInfoOnStandUpDBSave(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);
            ELTATEC.Room.Msg_PlayerInfoOnStandUpDBSave msg = new ELTATEC.Room.Msg_PlayerInfoOnStandUpDBSave();
            bool ret = GameNetwork.Load(msg, stream);

            if (this.GameMain != null)
            {
                // The ExitRoom flag is passed through so GameMain can distinguish a stand-up that
                // also leaves the room.
                this.GameMain.SetPlayerInfo(msg.PlayerInfo, msg.ExitRoom);
            }
            if (ActionPlayerInfoOnStandUpDBSave != null) ActionPlayerInfoOnStandUpDBSave(stream);
        }

        /// <summary>
        /// Only logs and forwards to the hook; no state here changes.
        /// </summary>
        public void OnRcvPMSNotice(MemoryStream stream)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            if (ActionPMSNotice != null) ActionPMSNotice(stream);
        }

        public void OnRcvSlotMaintenance(MemoryStream stream)
        {
            ELTATEC.Room.SlotMaintenanceNotice_Ntf code = new ELTATEC.Room.SlotMaintenanceNotice_Ntf();
            bool ret = GameNetwork.Load(code, stream);

            string localize = SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.MESSAGE.SlotMaintenanceNoti");
            // The minutes value fills the first placeholder of the localized text; no hook is
            // invoked for this message.
            string message = string.Format(localize, code.Minutes);

            PopupNotice p = PopupNotice.Create(message, 0);
        }

        /// <summary>
        /// GameMain.OnExitRoom is told about every exiting GSN before any checks; only an exit of
        /// the local player while the network is ready goes on to clear the network and leave the
        /// room.
        /// </summary>
        public void OnExitRoom(ELTATEC.Room.EXIT_TYPE reason, long GSN, ELTATEC.RoomID roomID = null, long inviterGSN = 0, ELTATEC.INVITEE_SEAT inviteeSeatType = ELTATEC.INVITEE_SEAT.INVITEE_SEAT_NONE)
        {
            if (GameMain != null)
            {
                GameMain.OnExitRoom(GSN);
            }
            if (GSN != GameDefine.MyGSN)
            {
                Log(MethodBase.GetCurrentMethod().Name + " > skip: another player");
                return;
            }
            if (GameNetwork.AreYouReady == false)
            {
                Log(MethodBase.GetCurrentMethod().Name + " > skip: game network does not ready");
                return;
            }

            // The network is cleared before the reason is handled, so every branch below runs with
            // it already cleared.
            GameNetwork.Clear();
            Log(MethodBase.GetCurrentMethod().Name + " > reason: " + reason);

            switch (reason)
            {
                // Maintenance exits only clear the network; no lobby return is started here.
                case ELTATEC.Room.EXIT_TYPE.EXIT_MAINTENANCE:
                    break;

                // For game maintenance the lobby return waits until the notice popup is confirmed.
                case ELTATEC.Room.EXIT_TYPE.EXIT_MAINTENANCE_GAME:
                    PopupMessage popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title", "POPUP.MESSAGE.SlotMaintenanceExit", 10, PopupMessage.Type.Ok, UIWidget.Pivot.Center);
                    popup.ActionCommand = command => {
                        popup.ActionCommand = null;
                        SingletonNetwork<SessionGame>.Instance.ReturnToLobby();
                    };
                    break;

                case ELTATEC.Room.EXIT_TYPE.EXIT_FORCEEXIT:
                    // The session state is set to LeaveRoomSuccess before the lobby return, unlike
                    // the other branches.
                    SingletonNetwork<SessionGame>.Instance.CurrentState = SessionGame.State.LeaveRoomSuccess;
                    SingletonNetwork<SessionGame>.Instance.ReturnToLobby();
                    break;

                // Every other reason, including the normal exit used by RoomExitNtf, returns to
                // the lobby at once.
                default:
                    SingletonNetwork<SessionGame>.Instance.ReturnToLobby();
                    break;
            }
        }

        public bool OnKeyUpEscape()
        {
            // Escape handling belongs to the scene; with no GameMain the key is reported as not
            // handled.
            if (this.GameMain != null)
                return this.GameMain.OnKeyUpEscape();

            return false;
        }
    }
}
