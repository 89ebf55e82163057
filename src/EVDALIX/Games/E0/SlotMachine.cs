/*
 * Drives the client side of a slot machine game on top of GameMain and keeps the many
 * inspector-assigned reels, buttons, audio clips, textures and tuning values it uses. Outgoing
 * requests go through SendToGRC, which hands work to the OnSendToGRC coroutine. The OnRcv…Req and
 * …Ntf handlers forward to GameNetwork only when UseLocalServer is off. Incoming messages reach
 * OnRcvMsg. For this game's group it decodes reset, spin and jackpot answers and passes them to
 * ResetRoom, GetGameData or GetJackpotWinData. All other groups go to the base class. State moves
 * between the wait, reset and spin values as rooms are joined, seats are taken and answers arrive.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.DataPool;

using EVDALIX;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineE0;
using EVDALIX.UI;
using SlotMachineE0 = EVDALIX.ELTATEC.SlotMachineE0;
using Room = EVDALIX.ELTATEC.Room;

namespace EVDALIX.Games.E0
{
    public partial class SlotMachine : GameMain
    {
        private float startDelay;
        protected int curNumber;
		/// <summary>
		/// Reel objects set in the inspector. Arrays like this one and the texture tables below get
		/// their length from the scene or prefab, not from code.
		/// </summary>
		[SerializeField] protected GameObject[] reelList;
        [SerializeField] protected GameObject[] buttonList;
        [SerializeField] protected GameObject matchTable;    
        [SerializeField] protected GameObject[] matchSymbol;   
        [SerializeField] protected TextMesh[] matchGold;	 

// audio part
        [SerializeField] protected AudioClip coinSound;
        [SerializeField] protected AudioClip reelplayBgm;
        [SerializeField] protected AudioClip bonuswheelBgm;

        [SerializeField] protected AudioClip intro;
        [SerializeField] protected AudioClip reelspin;
        [SerializeField] protected AudioClip reelstop;   
        [SerializeField] protected AudioClip firelineMade;  
        [SerializeField] protected AudioClip lineMade;  
        [SerializeField] protected AudioClip leverDown;  
        [SerializeField] protected AudioClip randomfireIntro;  
        [SerializeField] protected AudioClip bonuswheelIntro;  
        [SerializeField] protected AudioClip bonuswheelSpin;  
        [SerializeField] protected AudioClip bonuswheelResult;  
        [SerializeField] protected AudioClip dragonAction;  
        [SerializeField] protected AudioClip toMachine;  
        [SerializeField] protected AudioClip bgmChange;  
        [SerializeField] protected AudioClip buttonClick;  
        [SerializeField] protected AudioClip bonusStop1;  
        [SerializeField] protected AudioClip bonusStop2; 

        [SerializeField] protected AudioClip feverReelSpin;  
        [SerializeField] protected AudioClip slowReelSpin;  
        [SerializeField] protected AudioClip slowReelSpin2;  
        [SerializeField] protected AudioClip matchSpin;  
        [SerializeField] protected AudioClip matchStop;  
        [SerializeField] protected AudioClip oneMoreSpinSound;  
        [SerializeField] protected AudioClip allReelSpin;  
        [SerializeField] protected AudioClip bonusNormalReel;   
        [SerializeField] protected AudioClip bonusFirePayLine;  
        [SerializeField] protected AudioClip fireWork;  
        [SerializeField] protected AudioClip reelShake;   

        [SerializeField] protected AudioClip bigWin;  
        [SerializeField] protected AudioClip superWin; 
        [SerializeField] protected AudioClip megaWin;   
        [SerializeField] protected AudioClip winSkip;  
        [SerializeField] protected AudioClip jackPotWinSound;  
        [SerializeField] protected AudioClip maxBetSound;  
        [SerializeField] protected AudioClip totalWinSound;  
        [SerializeField] protected AudioClip matchMadeSound;   

        [SerializeField] protected GameObject[] wheelChairs;
        [SerializeField] protected Texture[]    reelTextureList; 
        [SerializeField] protected Texture[]    reelMaxTable; 
        [SerializeField] protected Texture[]    reelTable1; 
        [SerializeField] protected Texture[]    reelTable2;  
        [SerializeField] protected Texture[]    fireModeReelTextureList;  
        [SerializeField] protected Texture[]    reelBlurTextureList; 
        [SerializeField] protected Texture[]    fireModeBlurReelTextureList;  
        /// <summary>
        /// Gold amounts for the match table, set in the inspector next to the matchGold text
        /// meshes.
        /// </summary>
        [SerializeField] protected int[]        matchGoldData;
        [SerializeField] protected Sprite[]     wheelTextureList;
        [SerializeField] protected GameObject   freeSpinCount;
        [SerializeField] protected GameObject lever;
        [SerializeField] protected GameObject wheel;
        [SerializeField] protected GameObject wheelDummy;
        [SerializeField] public UILabel betMoney;
        [SerializeField] protected UILabel getMoney;
        [SerializeField] protected TextMesh freeSpin; 
        [SerializeField] protected float wheelCount;
        [SerializeField] protected float wheelTime;
        [SerializeField] protected float startTime;
        [SerializeField] protected int wheelValueCount;
        [SerializeField] protected int wheelResultNum;
        [SerializeField] protected Camera cameraMng;
        [SerializeField] protected Animation cameraAnimation;
        [SerializeField] protected Animation dragonAnimation;
        [SerializeField] protected Animation lightAnimation;
        [SerializeField] protected Animation oneMoreAnimation;
        [SerializeField] protected Animation freeSpinAnimation; 
        [SerializeField] protected ResultWinSmaug winEffect;
        [SerializeField] protected GameObject normalWinEffect;
        [SerializeField] protected UnityEngine.UI.Text normalWinMoneyEffect;
        [SerializeField] protected UnityEngine.UI.Text totalWinMoneyEffect;
        [SerializeField] protected UnityEngine.UI.Text jackpotWinMoneyEffect;
        [SerializeField] protected MeshRenderer  payTableMaxPay;
        [SerializeField] protected float payTableMaxPayMoveSpeed;
        [SerializeField] protected MeshRenderer payTableLeftUp;
        [SerializeField] protected float payTableLeftUpMoveSpeed;
        [SerializeField] protected MeshRenderer payTableLeftDown;
        [SerializeField] protected float payTableLeftDownMoveSpeed;
        [SerializeField] protected GameObject payLineFire;
        [SerializeField] protected GameObject payLineNormal;
        [SerializeField] protected GameObject nopayLine;
        [SerializeField] private bool useDebug;
        [SerializeField] protected float[] normalResultDirectData;
        [SerializeField] protected float[] triple7ResultDirectData;
        [SerializeField] protected float setDelay;
        [SerializeField] protected int wheelDebug;
        [SerializeField] protected bool wheelDebugFlag;
        [SerializeField] protected float quakeSpeed;
        [SerializeField] protected float quaketargetRotation;
        [SerializeField] protected float quakeoutDoorTime;
        [SerializeField] protected float quakecurTime;
        [SerializeField] protected bool requastRespin;
        [SerializeField] protected float spinSpeed;
        [SerializeField] protected float reelSpinCount;
        [SerializeField] protected float overValue;
        [SerializeField] protected float timeInterval;
        [SerializeField] protected float reduceSpeedRate;
        [SerializeField] protected GameObject oneMoreSpinObj;
        [SerializeField] protected GameObject freeSpinCountObj;

        [SerializeField] protected int normalwin;
        [SerializeField] protected int normallose;
        [SerializeField] protected int randomfire;
        [SerializeField] protected UILabel jackPotMoneyText;
        [SerializeField] protected Transform[] parent;
        /// <summary>
        /// Jagged arrays such as payLine and resultValue are not allocated by field initializers,
        /// so they stay null until code assigns them.
        /// </summary>
        protected int[][] payLine;
        protected int[][] resultValue;

        protected int totalMul;
        protected int reelPlayCount;
        protected int fireModeCount;

        [SerializeField] protected float reelToQuake;
        [SerializeField] protected float quakeToReel;
        protected float leverLoc;

        [SerializeField] protected GameObject bgFireMode;
        [SerializeField] protected GameObject[] reelEffect;
        [SerializeField] protected GameObject wheelObjectMadeEffect;
        [SerializeField] protected GameObject wheelIdleEffect;

        [SerializeField] protected GameObject fireModeEffect;
		[SerializeField] protected GameObject randomFireModeEffect;
		[SerializeField] protected GameObject randomFireBasicEffect;
        [SerializeField] protected GameObject reelAddSpark;
        [SerializeField] protected GameObject reelEdgeSpark;
		[SerializeField] protected GameObject screenFire;
        [SerializeField] protected UILabel jackpotWinCountText;
        /// <summary>
        /// Counts jackpot winners as a long. ResetRoom only raises it, never lowers it, so a
        /// smaller server count does not overwrite a larger local one.
        /// </summary>
        [SerializeField] protected long jackpotWinCount;
        [SerializeField] protected GameObject[] addPayLine;
        [SerializeField] protected ParticleSystem[] fireParticle;
        [SerializeField] protected ParticleSystem[] fireBottomParticle;
        [SerializeField] protected int[] slowSpincount;
        [SerializeField] protected float[] slowSpinSpeed;
        [SerializeField] protected bool onlySlowSpinInPlay;

        protected bool testDebug;
        protected bool leverDrag;
        [SerializeField] protected GameObject jackpotWin;
        [SerializeField] protected GameObject jackpotMessage;
		[SerializeField] protected bool useLocalServer;
        [SerializeField] protected symbolList[] reelDebug1;
        [SerializeField] protected int[] Data1;
        [SerializeField] protected symbolList[] reelDebug2;
        [SerializeField] protected int[] Data2;
        [SerializeField] protected symbolList[] reelDebug3;
        [SerializeField] protected int[] Data3;
        [SerializeField] protected symbolList[] respinData;
        [SerializeField] protected int nomalcount;
        [SerializeField] protected int firecount;
        [SerializeField] protected int matchcount;
        [SerializeField] protected int randomFireCount;

        protected Material[][] materialList;
        protected int[][] reelListArray;
        protected GameObject curSelectButton;

        protected int ingGameCount;

		/// <summary>
		/// Three entries. A value serialized in the scene or prefab overrides this default at load
		/// time.
		/// </summary>
		[SerializeField] protected int[] symbolNum = { 1, 2, 1};
        protected bool reelPlayCheck;
        // An older revision's action list; named apart so it no longer hides the top-level reelAction
        // (SlotMachineE0Enum.cs) that all of the code uses.
        protected enum reelActionV1
        {
            Respin,
            ContinueRespin,
            ContinyeDamage,
            WheelSetting,
            PlayReel,
            FireFlyRandom,
            ReelOutDoor,
            ForceRespin,
            Triple7MadeLine,
            DragonAction,
            AddRespinReel,
            SlowTurn,
            WaitForIdle
        };

        /// <summary>
        /// Starts at Triple7MadeLine rather than the enum's first member, so the first reel action
        /// check sees that value.
        /// </summary>
        protected reelAction curReelAction = reelAction.Triple7MadeLine;

        // As above: an older list, named apart from the top-level gameType the code uses.
        protected enum gameTypeV1
        {
            TypeNone = 1,
            PlayType = 2,
            BonusType = 3
        };
        protected int bonusCount;
        protected int[] curSymbol;
        protected int equalSymbolCount;
        protected int selectSymbol = -1;
        protected int anyBarCount;

        /// <summary>
        /// Nine entries, each starting at -1.
        /// </summary>
        protected int[] payLineCheck = { -1, -1, -1, -1, -1, -1, -1, -1, -1 };
        /// <summary>
        /// Seven entries. The last one is -1 where the others are non-negative.
        /// </summary>
        protected int[] symbolResult = { 4, 4, 3, 2, 1, 0, -1 };
        protected int[][] resultData;
        protected int[][] resultBackup;
        protected int[][] lineMadeEffect;

        protected int reelPlayEffect = -1;
        protected bool wheelMode;
        protected bool isMenuView = true;

        protected gameType curGameType;
        /// <summary>
        /// Both bonusData and onSide below are fixed at three entries, which matches reelTotalNum.
        /// </summary>
        protected bool[] bonusData = new bool[3];
        
        protected float twingcleTime;
        protected int inSetCount;
        protected int SetCount;
        /// <summary>
        /// Starts at -1, like getMyJackpot, endMatchTable, selectSymbol and reelPlayEffect. These
        /// fields begin at -1 rather than 0.
        /// </summary>
        protected int totalFireModeMoney = -1;

        protected bool triple7Time;
        protected bool[] onSide = new bool[3];
        protected bool bonusTime;
        protected int curTwingcle;
        protected int curTurn;

        protected int[][] viewIcon;
        protected int endMatchTable = -1;
        protected int[] matchPayData;
        protected int[] matchPayEffectData;

        protected int lineMadeCount;

        protected bool toggleButton;

        protected float wheelStopPoint;

        protected int[][] textureData;

        protected AudioSource reelNormalBGMSource;
        protected AudioSource bonusStartBGMSource;
        protected AudioSource reelPlayBGMSource;

        protected bool isStartRespin;
        protected bool isTwingkleOn;
        protected bool isQuake;
        // isPressButton is declared in SlotMachine.PlayInput.cs, beside its use.
        protected bool isSpinClick;
        protected float isSpinClickTime;
        protected bool isRespinActionStart;

        protected float debugmoneyboolValue = 0.026f;
        protected long jackPotMoney;
        
        protected float[] rollSpinCount;
        protected float[] endEffect;
        protected float[] realSpeed;
        protected float[] totalRotation;
        protected float[] targetRotation;
        protected float[] addRadian;
        /// <summary>
        /// speeddata, limite, rollingCount and breakValue are serialized, so these initializers are
        /// only defaults. Inspector values saved in the scene replace them.
        /// </summary>
        [SerializeField] protected float speeddata = 0.02f;
		[SerializeField] protected float limite = 0.1f;
        [SerializeField] protected int rollingCount = 30;
        [SerializeField] protected float breakValue = 0.0005f;

        /// <summary>
        /// Four ascending entries held as a plain protected array. Code that writes to it changes
        /// it for every later reader.
        /// </summary>
        protected int[] normalWheelData = {1, 3, 5, 8};
        protected int[][][] eventReelData;
        protected int[][] eventReelMultiData;
        protected bool endWinEffect;

        [SerializeField] protected int normalWheel_5;
        [SerializeField] protected int normalWheel_10;

        protected long totalMoney;
        protected int[] curMultiple;
        protected long getMyJackpot = -1;

        Material matPlusButton;
        Material matMinusButton;
        Material matMaxBatButton;
        Material matSpinButton;
        Material matStopButton;

        [SerializeField] protected int jackPotMulti;
        protected int mytotalmoney;
        protected int[] matchSymbolBackup;
        protected float moveLong;
        protected Material jackPotMessagemat;
        protected float setBigWinState;
        [SerializeField] protected Vector3 maxbetNoticePosition = Vector3.zero;
        [SerializeField] protected Light direLight;
        protected float networkDelay;

        protected int freeSpinCountFromServer;

        /// <summary>
        /// Bet shown in the betMoney label. ResetRoom recomputes it from the server's bet table,
        /// and CallSetLocaMode shows it as it stands.
        /// </summary>
        public long curBetMoney = 20;
        protected float leverXrot = 270f;

        /// <summary>
        /// reelTotalNum is 3 and reelDataNum is 5. They are set here and not serialized.
        /// </summary>
        protected int reelTotalNum = 3;
        protected int reelDataNum = 5;

        [SerializeField] protected bool isReelPlay;
        [SerializeField] protected bool gamePause;
        [SerializeField] protected long curMyGetMoney;
        [SerializeField] protected long curGameGetMoney;
        [SerializeField] protected long curDebugGetMoney;
        [SerializeField] protected float continueReelDelay;
        [SerializeField] protected float winReelAddDelay;
        [SerializeField] protected float thirdReelEffectRate;
        [SerializeField] protected float loseDelay;
        [SerializeField] protected float winDelay;

        [SerializeField] protected bool logWrite;

        /// <summary>
        /// Clip names looked up on cameraAnimation, dragonAnimation and lightAnimation. They have
        /// to match clip names on those Animation components exactly.
        /// </summary>
        protected string[] cameraAnimationClipName = { "CameraWork", "CameraToWheel", "ToMachine" };
        protected string[] dragonAnimationClipName = { "Dragon_FireMode_01" };
        protected string[] lightAnimationClipName = { "Light_zoom-out", "Light_zoom-in" };

        protected bool useLever;
        [SerializeField] protected bool hideMenu;
        [SerializeField] protected GameObject[] hideMenuObj;
        [SerializeField] private SlotTest slotTest;

        [SerializeField] protected PayTable payTableScript;
        [SerializeField] protected Jackpot jackPotUiScript;
        [SerializeField] protected GameObject maxBetUi;

        [SerializeField] protected TotalWin totalWinScript;

        protected float maxBetDelay;

        float dragRadian;

        [SerializeField] protected long debugmoney;
        [SerializeField] protected bool debugmoneybool;
        [SerializeField] protected bool debugReelSpin;
        private int localBetPoint;
        /// <summary>
        /// Nine public bet steps starting at 20. Entries are not required to stay in any order, but
        /// as written they rise.
        /// </summary>
        public int[] localBetList = { 20, 100, 200, 1000, 2000, 10000, 20000, 100000, 200000 };

        [SerializeField] protected Transform maxbetNoticeContainer;

        private Coroutine inGameMoneyCount_;

        /// <summary>
        /// Loops a message back into this client's own receive path without using the network. The
        /// Thrift message is serialized into a memory stream and then dispatched through OnRcvMsg
        /// as if it had just arrived.
        /// </summary>
        public void SendToClient(EVDALIX.ELTATEC.GameAdlGroupID groupID, uint tagID, Thrift.Protocol.TBase msg)
        {
            using (System.IO.MemoryStream stream = new System.IO.MemoryStream())
            {
                GameNetwork.Store(msg, stream);

                // Store leaves the position at the end of the written bytes. Rewinding to 0 lets
                // the Load call in the handler read from the start instead of finding nothing.
                stream.Position = 0;
                // The using block disposes the stream as soon as OnRcvMsg returns, so every
                // handler has to read it synchronously and not keep a reference to it.
                OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Sends a request for this game's group by starting the OnSendToGRC coroutine with the tag
        /// and any long arguments. The handle is kept only in a local, so the request cannot later
        /// be stopped through this method.
        /// </summary>
        public void SendToGRC(EVDALIX.ELTATEC.GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
        {
            Coroutine C = StartCoroutine(OnSendToGRC(groupID, tagID, value));
        }

        /// <summary>
        /// With a local server it does nothing. Otherwise it sends the reset tag with no payload
        /// and then tells the general game group that loading is complete, passing 0. The order of
        /// these two sends is kept as shown.
        /// </summary>
        protected void OnRcvResetReq(EVDALIX.ELTATEC.GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
        {
            if (this.UseLocalServer)
            {
                return;
            }

            bool result = GameNetwork.Send(groupID, (uint)tagID);

            GameNetwork.Send(GameAdlGroupID.GAGID_Game, (uint)ELTATEC.Game.TAGID.LoadingComplete, 0L);
        }

        protected void OnRcvBettingNtf(EVDALIX.ELTATEC.GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
        {
            // value[0] and value[1] are read before the local-server check, so callers must supply
            // at least two values even in local mode. Fewer than two throws
            // IndexOutOfRangeException. The casts keep only the low 32 bits of each long.
            int perLine = (int)value[0];
            int lineCount = (int)value[1];

            if (this.UseLocalServer)
            {
                return;
            }

            // Sends the per-line bet and the line count, in that order, as two ints.
            GameNetwork.Send(groupID, (uint)tagID, perLine, lineCount);
        }

        protected void OnRcvCompelResultNtf(EVDALIX.ELTATEC.GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
        {
            // The first value is taken as the bonus game id and narrowed to int. An empty value
            // list throws before the local-server check is reached.
            int bonusGameID = (int)value[0];

            if (this.UseLocalServer)
            {
                return;
            }

            bool result = GameNetwork.Send(groupID, (uint)tagID, bonusGameID);
        }

        private List<SlotMachineE0_LineWin> LocalResultLineWin(List<List<int>> matrix)
        {
            var lineWins = new List<SlotMachineE0_LineWin>();

            return lineWins;
        }

        protected void OnRcvSpinReq(GameAdlGroupID groupID, SlotMachineE0.TAGID tagID, params long[] value)
        {
            if (UseLocalServer)
            {
                return;
            }

            GameNetwork.Send(groupID, (uint)tagID);
        }

        /// <summary>
        /// Picks an index by walking the weights in c and subtracting each one from a random r in
        /// [0, 1) until r falls below the current weight. For example, with c = {0.2, 0.5, 0.3} and
        /// r = 0.6, r is not below 0.2, so r becomes 0.4. That is below 0.5, so index 1 is
        /// returned. The index is cast straight to SlotMachineE0_GameID. If the weights add up to
        /// less than r, GID_PAID_SPIN is returned.
        /// </summary>
        SlotMachineE0_GameID SelectProb(float[] c)
        {
            float r = UnityEngine.Random.Range(0, 1.0f);
            for (int i = 0; i < c.Length; i++)
            {
                if (r < c[i]) return (SlotMachineE0_GameID)i;
                else
                    r -= c[i];
            }
            return SlotMachineE0_GameID.GID_PAID_SPIN;
        }

        protected long ProcSpinReq()
        {
            long result = 0;

            result = this.ProcNormSpin();

            return result;
        }

        protected long ProcNormSpin()
        {
            return 0;
        }

        protected long ProcBonusLongWilds()
        {
            return 0;
        }

        protected long ProcBonusBigSymbol()
        {
            return 0;
        }

        protected long ProcFreeSpin(uint nof_spins)
        {
            return 0;
        }

        /// <summary>
        /// Gate that SendBettingNtf checks before it sends a bet change. As written, the getter
        /// returns true.
        /// </summary>
        bool IsEnableChangeBet
        {
            get
            {
                return true;
            }
        }

        public override void OnJoinRoom(int emptySeat, bool isReconnect, bool isInvited)
        {
            // The caller's isInvited value is not passed on. The base class always gets false.
            base.OnJoinRoom(emptySeat, isReconnect, false);

            // A reconnect returns the machine to the wait state. A fresh join leaves State as the
            // base class set it.
            if (isReconnect)
            {
                State = SlotMachineE0State.SME0S_Wait;
            }
        }

        public override void PlayerSitdown(Room.PlayerInfo playerInfo, bool isOnJoin)
        {
            base.PlayerSitdown(playerInfo, isOnJoin);

            // Taking a seat outside the join step moves to the wait state and asks the server for
            // a reset. The ResetAns that comes back goes through OnRcvResetAns to ResetRoom.
            if (!isOnJoin)
            {
                State = SlotMachineE0State.SME0S_Wait;
                SendToGRC(GameAdlGroupID.GAGID_SlotMachineE0, SlotMachineE0.TAGID._ResetReq_Tag);
            }
        }

        public override void OnExitRoom(long GSN)
        {
            // Stops every playing sound before the base class handles the exit.
            this.Reset();

            base.OnExitRoom(GSN);
        }

        public override void OnRcvMsg(EVDALIX.ELTATEC.GameAdlGroupID groupID, uint tagID, System.IO.MemoryStream stream)
        {
            if (groupID == GameAdlGroupID.GAGID_SlotMachineE0)
            {
                // Logs the method name and the tag cast to the enum. An unknown number prints as a
                // plain number.
                Log(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > SlotMachineE0ADL.TAGID." + (SlotMachineE0.TAGID)tagID);

                // Only reset, spin and jackpot answers are handled here. Any other tag in this
                // group is dropped and is not passed to the base class.
                switch ((SlotMachineE0.TAGID)tagID)
                {
                    case SlotMachineE0.TAGID._ResetAns_Tag:
                        {
                            OnRcvResetAns(stream);
                        }
                        break;

                    case EVDALIX.ELTATEC.SlotMachineE0.TAGID._SpinAns_Tag:
                        {
                            this.OnRcvSpinAns(stream);
                        }
                        break;

                    case EVDALIX.ELTATEC.SlotMachineE0.TAGID._JackpotAns_Tag:
                        {
                            this.OnRcvJackpotAns(stream);
                        }
                        break;
                }
            }
            else
            {
                base.OnRcvMsg(groupID, tagID, stream);
            }
        }

        /// <summary>
        /// Only switches to the reset state. The stream is not read.
        /// </summary>
        protected void OnRcvReconnectGameInfo(System.IO.MemoryStream stream)
        {
            State = SlotMachineE0State.SME0S_Reset;
        }

        public void SendBettingNtf()
        {
            if (!IsEnableChangeBet)
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > CANNOT change BET - Invalid state");

                return;
            }

            // Sends the per-line bet and the line count taken from SlotInfo. OnRcvBettingNtf reads
            // them back in the same order.
            SendToGRC(GameAdlGroupID.GAGID_SlotMachineE0, SlotMachineE0.TAGID._BettingNtf_Tag, SlotInfo.BettingMoneyPerLine, SlotInfo.BettingLineCount);
        }

        public void SendSpinAns()
        {
            // isReelPlay guards against repeated clicks. It is set before the request goes out, so
            // a second call made before the spin finishes sends nothing. SendToGRC is handed
            // _SpinReq_Tag, a spin request.
            if (isReelPlay)
            {
                return;
            }

            SetIsReelPlay(true);

            SendToGRC(GameAdlGroupID.GAGID_SlotMachineE0, SlotMachineE0.TAGID._SpinReq_Tag);
        }

        public void SendResetAns()
        {
            // Asks for a reset using the same request tag that PlayerSitdown sends.
            SendToGRC(GameAdlGroupID.GAGID_SlotMachineE0, SlotMachineE0.TAGID._ResetReq_Tag);
        }

        public void SendJckpotNtf()
        {
            SendToGRC(GameAdlGroupID.GAGID_SlotMachineE0, SlotMachineE0.TAGID._JackpotNtf_Tag);
        }

        /// <summary>
        /// Decodes the reset answer from the stream. A nonzero error code logs a warning and
        /// returns without changing State or touching the room data.
        /// </summary>
        protected void OnRcvResetAns(System.IO.MemoryStream stream)
        {
            SlotMachineE0_ResetAns msg = new SlotMachineE0_ResetAns();

            bool result = GameNetwork.Load(msg, stream);

            if (msg.ErrorCode != 0)
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            State = SlotMachineE0State.SME0S_Reset;
            ResetRoom(msg);
        }

        protected void OnRcvSpinAns(System.IO.MemoryStream stream)
        {
            SlotMachineE0_SpinAns msg = new SlotMachineE0_SpinAns();

            // The bool from Load is not checked. The error code decides whether the data gets
            // used.
            bool result = GameNetwork.Load(msg, stream);

            // State becomes the spin value before the error check, so it changes even when the
            // answer carries an error and GetGameData is skipped.
            State = SlotMachineE0State.SME0S_Spin;

            if (msg.ErrorCode != 0)
            {
                Warning(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > ERRCODE: " + msg.ErrorCode);
                return;
            }

            GetGameData(msg);
        }

        protected void OnRcvJackpotAns(System.IO.MemoryStream stream)
        {
            // The jackpot answer tag is decoded as the JackpotNtf message type and passed on to
            // GetJackpotWinData with no error-code check.
            SlotMachineE0_JackpotNtf msg = new SlotMachineE0_JackpotNtf();

            bool result = GameNetwork.Load(msg, stream);

            GetJackpotWinData(msg);
        }

        protected void Reset()
        {
            // Goes through the SoundSystem singleton, so the stop applies to all sounds it
            // manages, not just this machine's clips.
            SingletonNetwork<SoundSystem>.Instance.StopSoundAll();
        }

        /// <summary>
        /// Sets up local play. The balance is forced to 100000 in both this class and the MyInfo
        /// singleton, and respinCheck and the jackpot winner count are cleared. The bet label is
        /// then refreshed from curBetMoney before Change_BetMoney runs.
        /// </summary>
        public void CallSetLocaMode()
        {
            curMyGetMoney = Singleton<MyInfo>.Instance.Balance = 100000;
            respinCheck = -1;

            jackpotWinCount = 0;
            jackpotWinCountText.text = "" + jackpotWinCount;

            betMoney.text = "" + curBetMoney;
            Change_BetMoney();
        }

		[SerializeField] protected int respinCheck;

        /// <summary>
        /// Copies the server's reset answer into the client. The balance goes to both curMyGetMoney
        /// and the MyInfo singleton, and the bet table and line settings go to SlotInfo. The bet
        /// shown is then rebuilt, and the jackpot UI is set up last so it sees the updated SlotInfo
        /// values.
        /// </summary>
        protected void ResetRoom(SlotMachineE0_ResetAns msg)
        {
            this.curMyGetMoney = Singleton<MyInfo>.Instance.Balance = msg.Money;

            // The Thrift list is copied into an int array because ResetLocalData takes an array.
            // An empty table gives an empty array here, but the tmpMoney[0] read below then
            // throws.
            int[] tmpMoney = new int[msg.BetMoneyTable.Count];
            for (int i = 0; i < msg.BetMoneyTable.Count; i++)
            {
                tmpMoney[i] = msg.BetMoneyTable[i];
            }

            this.SlotInfo.ResetLocalData(tmpMoney);

            this.SlotInfo.BettingMoneyPerLine = msg.BetMoneyPerLine;
            this.SlotInfo.BettingLineCount = msg.BetLineCount;
            this.SlotInfo.MaxBettingLineCount = msg.MaxBetLineCount;
			this.SlotInfo.JackpotMoneyMinBet = msg.JackpotMoneyMinBet;

            // The starting bet is the first table entry times the line count. For example, a first
            // entry of 2 with 10 lines gives curBetMoney 20. The server's per-line bet is not used
            // for this value.
            this.curBetMoney = tmpMoney[0] * msg.BetLineCount;

            // The server's winner count is narrowed to int and applied only when it is larger. The
            // count and its label therefore never go down on a reset.
            if (jackpotWinCount < (int)msg.NofJackpotWinners)
            {
                jackpotWinCount = (int)msg.NofJackpotWinners;
                jackpotWinCountText.text = "" + jackpotWinCount;
            }

            Change_BetMoney();
            // Runs after the SlotInfo fields are set, so the jackpot UI receives the new betting
            // money, maximum line count and minimum jackpot bet.
            this.jackPotUiScript.SetupUI(this.SlotInfo.bettingMoney, this.SlotInfo.MaxBettingLineCount, this.SlotInfo.JackpotMoneyMinBet);
        }
    }
}
