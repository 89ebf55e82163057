/*
 * Runs the client side of a game room: it sends match, create, join and leave requests, tracks the
 * outcome in a State value, and turns each successful answer into a game load or each failure into
 * a return to the lobby. Server answers arrive in the private On* handlers registered in Awake,
 * and each well-formed answer is passed on to outside listeners through the matching public Action
 * field. A room request stores its RoomID in one of the *ReqRoomID properties, and the answer
 * handler overwrites that object's Category and Index from the reply before passing it to
 * LoadGame. LoadGame waits until the lobby Startup layout reports Done, then hands scene loading
 * to GameModule. Leaving a running game goes through ReturnToLobby, which waits for the leave
 * answer, unloads the game and calls itself again to rejoin the lobby.
 */
using System;
using ELTATEC;
using UnityEngine;
using System.Linq;
using System.Reflection;
using EVDALIX.DataPool;
using EVDALIX.Games;
using EVDALIX.ELTATEC;
using EVDALIX.Popup;
using EVDALIX.UI;
using EVDALIX.UI.Lobby;
using RoomID = EVDALIX.ELTATEC.RoomID;

namespace EVDALIX
{
    /// <summary>
    /// SessionGame State Transision
    /// READY
    /// --> [JoinRoom] --> JOINROOM_WAIT
    /// (Success) --> JOINROOM_SUCCESS --> LoadScene, InstantiateGame
    /// (Fail) --> JOINROOM_FAIL --> Change the lobby
    /// 
    /// --> [CreateRoom] --> CREATEROOM_WAIT
    /// (Success) --> CREATEROOM_SUCCESS --> LoadScene, InstantiateGame
    /// (Fail) --> JOINROOM_FAIL --> Change the lobby
    /// 
    /// --> [MatchRoom] --> MATCHROOM_WAIT
    /// (Success) --> JOINROOM_SUCCESS --> LoadScene, InstantiateGame
    /// (Fail) --> MATCHROOM_FIAL, JOINROOM_FAIL --> Change the lobby
    /// 
    /// --> [LeaveRoom] --> LEAVEROOM_WAIT
    /// (Success) --> LEAVEROOM_SUCCESS --> Change the lobby
    /// (Fail) --> LEAVEROOM_FAIL
    /// </summary>
    public sealed class SessionGame : BaseSystem<SessionGame>
    {
        #region System variables.

        #region State
        /// <summary>
        /// Client-side room states. A successful match, create or join answer each sets
        /// JoinRoomSuccess, and every failure path that sets a state sets JoinRoomFail, so
        /// listeners should test those two values whatever the request was.
        /// </summary>
        public enum State
        {
            Ready,

            InitRoomWait,
            InitRoomSuccess,
            InitRoomFail,

            JoinRoomWait,
            JoinRoomSuccess,
            JoinRoomFail,

            CreateRoomWait,
            CreateRoomSuccess,
            CreateRoomFail,

            MatchRoomWait,
            MatchRoomFail,

            LeaveRoomWait,
            LeaveRoomSuccess,
            LeaveRoomFail,
        }

        /// <summary>
        /// Backing field for CurrentState; assign through the property so that ActionChangeState
        /// listeners are told.
        /// </summary>
        private State currentState;
        /// <summary>
        /// Raised by the CurrentState setter on every assignment, even one that repeats the current
        /// value.
        /// </summary>
        public Action<State> ActionChangeState;
        #endregion

        #region Requset callback.
        /// <summary>
        /// Each answer handler below passes the raw server message object to its matching field
        /// after updating state, so listeners must cast it to the answer type themselves.
        /// </summary>
        public Action<object> ActionInitRoom;
        public Action<object> ActionMatchedRoom;
        public Action<object> ActionCreateRoom;
        public Action<object> ActionJoinRoom;
        public Action<object> ActionLeaveRoom;
        public Action<object> ActionGameData;
        public Action<object> ActionLeaveRoomNtf;
        #endregion

        #endregion

        #region Request room ids.
        /// <summary>
        /// The RoomID sent with the last join, match and create request. The handlers assign
        /// Category and Index through these properties, so RoomID is a reference type, and the same
        /// object later reaches GameDataInfo.RoomID and LastRoomID through LoadGame.
        /// </summary>
        public RoomID JoinReqRoomID { get; set; }
        public RoomID MatchReqRoomID { get; set; }
        public RoomID CreateReqRoomID { get; set; }
        #endregion

        protected override void Awake()
        {
            // The base setup runs before the protocol callbacks are registered.
            base.Awake();

            #region KLPProtocols Set Callback
            var CreateRoomProtocol = Singleton<CreateAndJoinRoom>.Instance;
            var JoinRoomProtocol = Singleton<JoinRoom>.Instance;
            var MatchRoomProtocol = Singleton<RandomJoinRoom>.Instance;
            var LeaveRoomProtocol = Singleton<LeaveRoom>.Instance;
            var LeaveRoomNtfProtocol = Singleton<LeaveRoomNtf>.Instance;
            var GameDataProtocol = Singleton<ForwardRoomContents>.Instance;

            // Handlers are registered by method name as strings, so nothing at compile time ties
            // these names to the private methods below; renaming a handler means changing its
            // string here too.
            CreateRoomProtocol.AddAnswerCallback(this, "OnCreateRoom");
            JoinRoomProtocol.AddAnswerCallback(this, "OnJoinRoom");
            MatchRoomProtocol.AddAnswerCallback(this, "OnMatchedRoom");
            LeaveRoomProtocol.AddAnswerCallback(this, "OnLeaveRoom");
            LeaveRoomNtfProtocol.AddAnswerCallback(this, "OnLeaveRoomNtf");
            GameDataProtocol.AddAnswerCallback(this, "OnGameData");
            #endregion

            // A dropped connection resets the state to Ready, whatever request was in progress.
            SingletonNetwork<SessionConnection>.Instance.ActionConnectionClosed += OnConnectionClosed;
        }

        #region Implements of networks.

        #region Network callback.
        private void OnConnectionClosed(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            CurrentState = State.Ready;
        }
        #endregion

        /// <summary>
        /// Re-enters a room the user is already in, without sending a join request. The state jumps
        /// straight to JoinRoomSuccess, and the RoomID is built from the location's category and
        /// room number. The asset refresh request is sent first, and its answer is not awaited
        /// before the game loads.
        /// </summary>
        public void Reconnect(global::ELTATEC.UserLocation location)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            CurrentState = State.JoinRoomSuccess;

            SingletonNetwork<SessionService>.Instance.Request("/user_asset", "{}");

            // Save the request information.
            JoinReqRoomID = new RoomID();
            // The location's CategoryID is converted twice: once into the game SSN and once into
            // the slot category, the same slot conversion the answer handlers use.
            JoinReqRoomID.SSN = (int)KLPCategory.KLPCategoryToGSSN(location.CategoryID);
            JoinReqRoomID.Category = KLPCategory.KLPCategoryToSlotCategory(location.CategoryID);
            JoinReqRoomID.Index = location.RoomID;

            Singleton<GameDataInfo>.Instance.EvsavoRoomID = GameTools.EvsavoRoomID(location.RoomID);

            LoadGame(JoinReqRoomID);
        }

        /// <summary>
        /// Loads the room's game as soon as the lobby startup sequence allows. If the Startup
        /// layout is inactive or already Done, it loads at once; otherwise it waits for Startup to
        /// report Done.
        /// </summary>
        private void LoadGame(RoomID roomID)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            if (UIBaseLayout<UI.Lobby.Startup>.IsActive == false) OnLoadGame(roomID);
            else
            {
                if (UI.Lobby.Startup.Instance.CurrentState == UI.Lobby.Startup.State.Done) OnLoadGame(roomID);
                else
                {
                    // This handler removes itself the first time Startup changes to Done, so the
                    // roomID is loaded only once.
                    Action<UI.Lobby.Startup.State> onStartupState = null;
                    onStartupState = (state) =>
                    {
                        if (state == UI.Lobby.Startup.State.Done)
                        {
                            UI.Lobby.Startup.Instance.ActionChangeState -= onStartupState;
                            OnLoadGame(roomID);
                        }
                    };
                    UI.Lobby.Startup.Instance.ActionChangeState += onStartupState;
                }
            }
        }

        private void OnLoadGame(RoomID roomID)
        {
            // The room is published as current, with player join priority, before the load starts.
            // It becomes LastRoomID only when GameModule reports success.
            Singleton<GameDataInfo>.Instance.RoomID = roomID;
            Singleton<GameDataInfo>.Instance.RoomJoinOption = GameRoomJoinOption.Prority.ByPlayer;

            // Delegate the scene changing to GameModule
            SingletonNetwork<GameModule>.Instance.LoadGame(roomID, (result) =>
            {
                if (result == true) Singleton<GameDataInfo>.Instance.LastRoomID = roomID;
                else
                {
                    // On failure GameModule is unloaded before ReturnToLobby, which chooses its
                    // path from the Session state at that moment.
                    Log(MethodBase.GetCurrentMethod().Name + " > failed to load a game.");

                    // Unload GameModule from this logic.
                    SingletonNetwork<GameModule>.Instance.UnLoadGame();
                    ReturnToLobby();
                }
            });
        }

        /// <summary>
        ///  It is intended for game states ,at firstly entering a game. 
        /// </summary>
        public void ReturnToLobby()
        {
            Log(MethodBase.GetCurrentMethod().Name);

            var loading = PopupLoading.Show(true);
            // Outside a game, only the lobby join is needed. Inside one, it asks for a promotion
            // using the serial of LastRoomID, reserves the S and L banners, and leaves the room;
            // the one-shot handler on ActionLeaveRoom finishes the return once the leave answer
            // arrives.
            if (SessionState != Session.State.InGame) SingletonNetwork<SessionLobby>.Instance.JoinLobby(); // game -> lobby
            else
            {
                SingletonNetwork<SessionService>.Instance.Request("/promotion", "{\"serial\":\"" + GameTools.RoomIDToMachine(Singleton<GameDataInfo>.Instance.LastRoomID) + "\"}");
                SingletonNetwork<BannerSystem>.Instance.Reserve(BannerInfo.Category.S);
                SingletonNetwork<BannerSystem>.Instance.Reserve(BannerInfo.Category.L);

                // Subscribed before LeaveRoom sends its request, so the answer cannot arrive
                // before a handler is attached.
                ActionLeaveRoom += this.OnLeaveRoomForReturnToLobby;
                this.LeaveRoom();
            }
        }
        #endregion

        #region Implements of session state change and leave room object.
        /// <summary>
        /// This may occur from Lobby, Game.
        /// </summary>
        public void LeaveRoom()
        {
            Log(MethodBase.GetCurrentMethod().Name);
            
            // Sends the leave request without checking the current state, so it can be called from
            // the lobby or a game; the answer arrives in OnLeaveRoom.
            CurrentState = State.LeaveRoomWait;
            Singleton<LeaveRoom>.Instance.Request();
        }

        private void OnLeaveRoom(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // A message that is not an AnsLeaveRoom is logged and dropped: the state stays
            // LeaveRoomWait, and ActionLeaveRoom listeners, including a pending ReturnToLobby
            // handler, are not called.
            var result = message as AnsLeaveRoom;
            if (result == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }

            // Any well-formed answer counts as success; the result code inside it is not
            // inspected.
            CurrentState = State.LeaveRoomSuccess;
            if (ActionLeaveRoom != null) ActionLeaveRoom(message);
        }

        private void OnLeaveRoomForReturnToLobby(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // Removed first, so the handler runs once per ReturnToLobby call even when the state
            // check below fails.
            ActionLeaveRoom -= this.OnLeaveRoomForReturnToLobby;

            // This is a special case. It is ReturnToLobby from game

            if (CurrentState == State.LeaveRoomSuccess)
            {
                // Unload GameModule from this logic.
                var result = SingletonNetwork<GameModule>.Instance.UnLoadGame();

                // After a successful leave and unload, ReturnToLobby runs again and takes the
                // lobby-join branch only if the Session state is no longer InGame by then.
                ReturnToLobby();
            }
        }
        #endregion

        #region Implements of some other methods.
        #region Join/Leave

        /// <summary>
        /// Lobby entry point for playing a game, given its SSN and slot category. Returns false
        /// when the session is not in the lobby, or when the slot is missing, under maintenance or
        /// locked, each with its own popup. Returns true once a local game, a confirmation popup or
        /// a download has started, which does not mean a room was joined.
        /// </summary>
        public bool StartGame(NEMOGameSSN GSSN, uint category)
        {
            #region Test offline mode.
            // In LocalMode no server is contacted: the game loads locally from a RoomID that holds
            // only SSN and Category.
            if (SingletonNetwork<Session>.Instance.CurrentState == Session.State.LocalMode)
            {
                RoomID roomID = new RoomID();
                roomID.SSN = (int)GSSN;
                roomID.Category = (int)category;
                SingletonNetwork<SessionConnection>.Instance.LoadLocalGame(roomID);
                return true;
            }
            #endregion

            if (SingletonNetwork<Session>.Instance.CurrentState != Session.State.InLobby)
            {
                Log(MethodBase.GetCurrentMethod().Name + "> Invalid state");
                return false;
            }

            /***************************
             * Check whether a room is available or not.
             ***************************/
            string serial = GameTools.RoomIDToMachine((uint)GSSN, category);

            // LastRoomID is reset before the slot checks, so it is cleared even when StartGame
            // then returns false.
            Singleton<GameDataInfo>.Instance.LastRoomID = new RoomID();

            // Slots are looked up by the machine serial built from SSN and category.
            var slot = Singleton<SlotInfo>.Instance.FindInfo(serial);
            if (slot == null)
            {
                PopupMessage popup = PopupMessage.Create
                    ("POPUP.MESSAGE.Notice.Title",
                    "POPUP.MESSAGE.SlotDoesNOTExist",
                    10, PopupMessage.Type.Ok);
                return false;
            }
            if (slot.Available == false)
            {
                PopupMessage popup = PopupMessage.Create
                    ("POPUP.MESSAGE.Notice.Title",
                    "POPUP.MESSAGE.SlotMaintenance",
                    10, PopupMessage.Type.Ok);
                return false;
            }
            if (slot.Lock == true)
            {
                PopupMessage popup = PopupMessage.Create
                    ("POPUP.MESSAGE.Notice.Title",
                    "POPUP.MESSAGE.SlotLock",
                    10, PopupMessage.Type.Ok);
                return false;
            }

            /***************************
             * Enter a room
             ***************************/
            if (CheckDownloadConfirm(GSSN, category) == true)
            {
                // Without a local area network connection and with the scene not cached, the user
                // must press Ok first. Any other command leaves the game unstarted, although
                // StartGame has already returned true.
                var popup = PopupMessage.Create("POPUP.MESSAGE.Notice.Title",
                        "POPUP.MESSAGE.DownloadConfirm",
                        0, PopupMessage.Type.OkCancel);

                popup.ActionCommand = (command) =>
                {
                    // The callback is cleared first, so a second command from this popup cannot
                    // start another download.
                    popup.ActionCommand = null;
                    if (command == PopupMessage.Command.Ok)
                        Download(GSSN, category);
                };
            }
            else Download(GSSN, category);

            return true;
        }

        /// <summary>
        /// Returns true only when the device is not on a local area network connection and the
        /// scene's bundle version is not cached. Example: on mobile data with the scene uncached it
        /// returns true, so a confirmation is shown; on Wi-Fi it returns false even when nothing is
        /// cached, so the download starts without asking.
        /// </summary>
        private bool CheckDownloadConfirm(NEMOGameSSN GSSN, uint category)
        {
            string scene = GameTools.GameSceneName(GSSN, category);

            // To prevent keep downloading in background, it only could try in Wifi status.
            return Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork &&
                !SingletonNetwork<AssetBundleSystem>.Instance.IsVersionCached(scene); 
        }

        /// <summary>
        /// Opens the scene loading popup and requests a match when the scene is ready: at once when
        /// DownLoad() returns true, or later through ActionDownLoad.
        /// </summary>
        private void Download(NEMOGameSSN GSSN, uint category)
        {
            PopupLoadingScene popup = PopupLoadingScene.Create(GameTools.GameSceneName(GSSN, category), false);
            popup.ActionDownLoad = (scene) =>
            {
                MatchedRoom((uint)GSSN, category);
            };
            if (popup.DownLoad() == true) MatchedRoom((uint)GSSN, category);
        }

        /// <summary>
        /// Tears the room down. It sends a leave only when in JoinRoomSuccess or CreateRoomSuccess,
        /// then unloads GameModule, resets LastRoomID and clears messages.
        /// </summary>
        public void ClearSession()
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // Request the leave method while in a room.
            if (CurrentState == State.JoinRoomSuccess || CurrentState == State.CreateRoomSuccess)
                LeaveRoom();

            #region All States --> Ready
            // The unload and resets run straight after the leave request is sent, without waiting
            // for its answer.
            var result = SingletonNetwork<GameModule>.Instance.UnLoadGame();

            Singleton<GameDataInfo>.Instance.LastRoomID = new RoomID();
            ClearMessage();
            #endregion
        }

        /// <summary>
        /// Asks the server to place the user in any room of the given SSN and category. The stored
        /// request has no room index of its own; OnMatchedRoom sets Index from the answer.
        /// </summary>
        public void MatchedRoom(uint GSSN, uint category)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            var roomID = new RoomID();
            roomID.SSN = (int)GSSN;
            roomID.Category = (int)category;

            MatchReqRoomID = roomID;

            CurrentState = State.MatchRoomWait;
            Singleton<RandomJoinRoom>.Instance.Request((int)GSSN, (int)category);
        }

        private void OnMatchedRoom(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            // An unexpected message type leaves the state at MatchRoomWait and skips
            // ActionMatchedRoom.
            var result = message as AnsRandomJoinRoom;
            if (result == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }

            Log(MethodBase.GetCurrentMethod().Name + string.Format(" > Result.Code({0}), Result.ErrorString({1}), ContentsErrorCode({2})", result.Result.Code, result.Result.ErrorString, result.ContentsErrorCode));

            if (result.Result.Code == ErrorCode.Success)
            {
                // There is no separate matched state: success sets JoinRoomSuccess and goes on to
                // load the game.
                CurrentState = State.JoinRoomSuccess;

                // The server's category wins: a mismatch with the request is only logged, then the
                // stored request is overwritten. Example: a request for category 3 answered with
                // one converting to 5 logs a warning and loads category 5.
                var nCategory = KLPCategory.KLPCategoryToSlotCategory(result.CategoryID);
                if (nCategory != MatchReqRoomID.Category)
                    Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Category does not matched {0}, {1}", nCategory, MatchReqRoomID.Category));

                // Update the evsavo room id.
                Singleton<GameDataInfo>.Instance.EvsavoRoomID = GameTools.EvsavoRoomID(result.RoomID);

                // Update request information according to the response.
                MatchReqRoomID.Category = nCategory;
                // This changes MatchReqRoomID itself, the same object then handed to LoadGame and
                // kept in GameDataInfo.
                MatchReqRoomID.Index = result.RoomID;

                LoadGame(MatchReqRoomID);
            }
            else
            {
                // ContentsError carries a game-server code. For maintenance and lock, a popup is
                // shown, and the state change and lobby return wait for its button. Any other code
                // sets JoinRoomFail and returns to the lobby at once.
                if (result.Result.Code == ErrorCode.ContentsError)
                {
                    var code = (RESULT_CODE)(int)result.ContentsErrorCode;
                    Log(MethodBase.GetCurrentMethod().Name + " > GRC result code: " + code);

                    if (code == RESULT_CODE.GRC_ERR_ADDUSER_UNDER_MAINTENANCE)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotMaintenance",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else if (code == RESULT_CODE.GRC_ERR_ADDUSER_LOCKED)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotLock",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else
                    {
                        CurrentState = State.JoinRoomFail;
                        ReturnToLobby();
                    }
                }
                else // fatal false.
                {
                    // Other failures return to the lobby without changing the state, which stays
                    // MatchRoomWait.
                    ReturnToLobby();
                }
            }

            // Listeners hear every well-formed answer, success or failure, and may run while a
            // maintenance or lock popup is still open.
            if (ActionMatchedRoom != null) ActionMatchedRoom(message);
        }

        /// <summary>
        /// Starts creating a room for roomID's SSN and Category. The caller's own object is kept as
        /// CreateReqRoomID, and OnCreateRoom changes its Category and Index on success.
        /// </summary>
        public void CreateRoom(RoomID roomID)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            CurrentState = State.CreateRoomWait;
            CreateReqRoomID = roomID;
            Singleton<CreateAndJoinRoom>.Instance.Request(roomID.SSN, roomID.Category);
        }

        private void OnCreateRoom(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            var result = message as AnsCreateAndJoinRoom;
            if (result == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }

            Log(MethodBase.GetCurrentMethod().Name + string.Format(" > Result.Code({0}), Result.ErrorString({1}), ContentsErrorCode({2})", result.Result.Code, result.Result.ErrorString, result.ContentsErrorCode));

            if (result.Result.Code == ErrorCode.Success)
            {
                // A created room is joined as well, so success sets JoinRoomSuccess rather than
                // CreateRoomSuccess.
                CurrentState = State.JoinRoomSuccess;

                // As with matching, the answer's category replaces the requested one after a
                // logged mismatch, and the updated request object is what LoadGame receives.
                var nCategory = KLPCategory.KLPCategoryToSlotCategory(result.CategoryID);
                if(nCategory != CreateReqRoomID.Category)
                    Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Category does not matched {0}, {1}", nCategory, CreateReqRoomID.Category));

                // Update the evsavo room id.
                Singleton<GameDataInfo>.Instance.EvsavoRoomID = GameTools.EvsavoRoomID(result.RoomID);


                // Update request information according to the response.
                CreateReqRoomID.Category = nCategory;
                CreateReqRoomID.Index = result.RoomID;

                LoadGame(CreateReqRoomID);
            }
            else
            {
                // Failure handling follows OnMatchedRoom: maintenance and lock wait for their
                // popup, and other content codes set JoinRoomFail and return at once.
                if (result.Result.Code == ErrorCode.ContentsError)
                {
                    var code = (RESULT_CODE)(int)result.ContentsErrorCode;
                    Log(MethodBase.GetCurrentMethod().Name + " > GRC result code: " + code);

                    if (code == RESULT_CODE.GRC_ERR_ADDUSER_UNDER_MAINTENANCE)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotMaintenance",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else if (code == RESULT_CODE.GRC_ERR_ADDUSER_LOCKED)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotLock",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else
                    {
                        CurrentState = State.JoinRoomFail;
                        ReturnToLobby();
                    }
                }
                else // fatal false.
                {
                    // Non-content failures return to the lobby, and the state stays
                    // CreateRoomWait.
                    ReturnToLobby();
                }
            }

            if (ActionCreateRoom != null) ActionCreateRoom(message);
        }

        /// <summary>
        /// Joins a specific room. Only roomID.Index is sent; SSN and Category are kept to compare
        /// with the answer and are updated from it.
        /// </summary>
        public void JoinRoom(RoomID roomID)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            CurrentState = State.JoinRoomWait;
            JoinReqRoomID = roomID;
            Singleton<JoinRoom>.Instance.Request(roomID.Index);
        }

        private void OnJoinRoom(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            var result = message as AnsJoinRoom;
            if (result == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }

            Log(MethodBase.GetCurrentMethod().Name + string.Format(" > Result.Code({0}), Result.ErrorString({1}), ContentsErrorCode({2})", result.Result.Code, result.Result.ErrorString, result.ContentsErrorCode));

            if (result.Result.Code == ErrorCode.Success)
            {
                // The handling mirrors OnMatchedRoom: on success the answer's category and room
                // index overwrite JoinReqRoomID before it is loaded.
                CurrentState = State.JoinRoomSuccess;

                var nCategory = KLPCategory.KLPCategoryToSlotCategory(result.CategoryID);
                if (nCategory != JoinReqRoomID.Category)
                    Warning(MethodBase.GetCurrentMethod().Name + string.Format(" > Category does not matched {0}, {1}", nCategory, JoinReqRoomID.Category));

                // Update the evsavo room id.
                Singleton<GameDataInfo>.Instance.EvsavoRoomID = GameTools.EvsavoRoomID(result.RoomID);

                // Update request information according to the response.
                JoinReqRoomID.Category = nCategory;
                JoinReqRoomID.Index = result.RoomID;

                LoadGame(JoinReqRoomID);
            }
            else
            {
                if (result.Result.Code == ErrorCode.ContentsError)
                {
                    var code = (RESULT_CODE)(int)result.ContentsErrorCode;
                    Log(MethodBase.GetCurrentMethod().Name + " > GRC result code: " + code);

                    if (code == RESULT_CODE.GRC_ERR_ADDUSER_UNDER_MAINTENANCE)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotMaintenance",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else if (code == RESULT_CODE.GRC_ERR_ADDUSER_LOCKED)
                    {
                        PopupMessage popup = PopupMessage.Create
                            ("POPUP.MESSAGE.Notice.Title",
                            "POPUP.MESSAGE.SlotLock",
                            10, PopupMessage.Type.Ok);

                        popup.ActionCommand = (command) =>
                        {
                            popup.ActionCommand = null;
                            CurrentState = State.JoinRoomFail;
                            ReturnToLobby();
                        };
                    }
                    else
                    {
                        CurrentState = State.JoinRoomFail;
                        ReturnToLobby();
                    }
                }
                else // fatal false.
                {
                    // Unlike match and create, this failure path returns before ActionJoinRoom, so
                    // listeners are not told, and the state stays JoinRoomWait.
                    ReturnToLobby();
                    return;
                }
            }

            if (ActionJoinRoom != null) ActionJoinRoom(message);
        }
        #endregion

        #region Game Data.
        /// <summary>
        /// Forwards room content messages unchanged, with no state or type check.
        /// </summary>
        private void OnGameData(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            if (ActionGameData != null)
                ActionGameData(message);
        }
        #endregion

        /// <summary>
        /// Handles the server removing the user from a room. It is acted on only while the Session
        /// is InGame; any valid notice, whatever its reason, starts the return to the lobby before
        /// listeners are told.
        /// </summary>
        private void OnLeaveRoomNtf(object message)
        {
            Log(MethodBase.GetCurrentMethod().Name);

            if (SessionState != Session.State.InGame)
            {
                Warning(MethodBase.GetCurrentMethod().Name + " > Invalid STATE");
                return;
            }

            var result = message as NtfLeaveRoom;
            if (result == null)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > invalid message");
                return;
            }

            // Every listed reason ends in break, so the reason does not change what follows.
            switch (result.Reason)
            {
                case RemoveUserReason.UnKnown:
                case RemoveUserReason.Kick:
                case RemoveUserReason.Kill:
                case RemoveUserReason.Die:
                case RemoveUserReason.User:
                case RemoveUserReason.GS:
                case RemoveUserReason.GC:
                    break;
            }

            // any reasons will be returned to lobby 
            this.ReturnToLobby();

            if (ActionLeaveRoomNtf != null) ActionLeaveRoomNtf(message);
        }
        #endregion

        #region Property methods.
        public State CurrentState
        {
            get { return this.currentState; }
            // Logs and notifies ActionChangeState on each assignment; there is no check on which
            // transitions are allowed.
            set
            {
                Log(MethodBase.GetCurrentMethod().Name + " > the state changed: " + value.ToString());
                
                this.currentState = value;
                if (ActionChangeState != null) ActionChangeState(this.currentState);
            }
        }

        /// <summary>
        /// These properties read and write the state of other session singletons; setting one
        /// changes that singleton's state directly.
        /// </summary>
        private Session.State SessionState
        {
            get { return SingletonNetwork<Session>.Instance.CurrentState; }
            set { SingletonNetwork<Session>.Instance.CurrentState = value; }
        }
        private SessionAuth.State AuthState
        {
            get { return SingletonNetwork<SessionAuth>.Instance.CurrentState; }
            set { SingletonNetwork<SessionAuth>.Instance.CurrentState = value; }
        }

        private SessionConnection.State ConnectionState
        {
            get { return SingletonNetwork<SessionConnection>.Instance.CurrentState; }
            set { SingletonNetwork<SessionConnection>.Instance.CurrentState = value; }
        }

        private SessionLobby.State LobbyState
        {
            get { return SingletonNetwork<SessionLobby>.Instance.CurrentState; }
            set { SingletonNetwork<SessionLobby>.Instance.CurrentState = value; }
        }
        #endregion
    }
}
