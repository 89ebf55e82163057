/*
 * Runs the daily bonus popup as a pick-a-box percentage multiplier followed by a three-reel slot
 * spin, with every outcome read from the shared DailyBonusInfo singleton. Create builds the popup
 * only while the bonus is available, and Initialize hides effects, then fills the box and
 * pay-table labels from the multiplier and pay tables. Picking a box, or skipping, sends a claim
 * request. The ClaimInfo update callback then drives the rest through Invoke calls by method name
 * and LeanTween completion callbacks. currentState moves from Ready to Choice and then Spin, or
 * straight to Skip, and later steps check it to choose between animated and instant paths.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.DataPool;

namespace EVDALIX.Popup
{
    public sealed class PopupDailyBonus : PopupBaseLayout<PopupDailyBonus>
    {
        /// <summary>
        /// Ready waits for a box pick or a skip, Choice follows a pick, and Spin is the only normal
        /// state in which the lever works. Skip makes later steps run at once and drops the lever
        /// and text tweens.
        /// </summary>
        public enum State
        {
            Ready,
            Choice,
            Spin,
            Skip,
        }

        /// <summary>
        /// Positions in scoreInfo. SpinLootScore, MultiplierScore and ResultScore index the array
        /// with these values, so the inspector order must follow this enum.
        /// </summary>
        public enum ScoreIndex
        {
            SpinLoot,
            Multiplier,
            Result,
        }

        [System.Serializable]
        public class ContentsFX
        {
            /// <summary>
            /// One Animation plays both the attendance clips at setup and the slot clips when the
            /// spin game starts.
            /// </summary>
            public Animation target;
            public AnimationClip attendanceShow;
            public AnimationClip attendanceIdle;

            public AnimationClip slotShow;
            public AnimationClip slotIdle;
            public AnimationClip slotResult;
        }

        [System.Serializable]
        public class SRoboFX
        {
            public Animation target;
            public AnimationClip win;
            public AnimationClip run;
            public AnimationClip idle;
        }

        [System.Serializable]
        public class BoxFX
        {
            public AnimationClip open;
            public AnimationClip openIdle;
            public AnimationClip showIdle;
        }

        [System.Serializable]
        public class BoxData
        {
            public GameObject boxContainer;
            public UILabel moveText;
            public GameObject moveTextFX;
            public UILabel reward;
            public GameObject rewardContainer;
            public Animation animation;
        }

        [System.Serializable]
        public class BoxInfo
        {
            public BoxFX boxFX;
            /// <summary>
            /// Sized to BoxCount. Boxes are looked up by the Index of MultiplierTable and ClaimInfo
            /// entries, so those indices must lie in 0..8.
            /// </summary>
            public BoxData[] boxDatas = new BoxData[BoxCount];
        }

        /// <summary>
        /// Order follows the pay table indices that ResultPayLine returns. The first five also
        /// index reelAngle as reel symbols, while AnyTwo and AnyOne are shown as mixed reel
        /// combinations.
        /// </summary>
        public enum PayLine
        {
            Diamond,
            Sevens,
            Grape,
            Lemon,
            Cherry,
            AnyTwo,
            AnyOne,
        }

        [System.Serializable]
        public class SymbolFX
        {
            public AnimationClip show;
            public AnimationClip idle;
        }

        [System.Serializable]
        public class SymbolMadeFX
        {
            public Animation target;

            /// <summary>
            /// Indexed by ResultPayLine, so it needs one entry per PayLine value.
            /// </summary>
            public SymbolFX[] symbolsFX = new SymbolFX[PayTableCount];
        }

        [System.Serializable]
        public class ScoreInfo
        {
            public GameObject description;
            public GameObject fx;
            public UILabel reward;
            public UIMoneyText rewardFX;
            public GameObject rewardGlowFX;
        }

        private const int BoxCount = 9;

        private const int ReelCount = 3;

        /// <summary>
        /// PayTableCount - 2 leaves the five symbol pay lines. That is the range used for random
        /// reel faces and the length of reelAngle.
        /// </summary>
        private const int PayTableCount = 7;

        private const int SymbolCount = 5;

        private const int ScoreCount = 3;

        [SerializeField]
        private ContentsFX contentsFX;

        [SerializeField]
        private SRoboFX sroboFX;

        [SerializeField]
        private SymbolMadeFX symbolFX;

        [SerializeField]
        private BoxInfo boxInfo;

        [SerializeField]
        private GameObject lever;

        [SerializeField]
        private GameObject leverFX;

        [SerializeField]
        private GameObject collectionButton;

        [SerializeField]
        private GameObject collectionButtonFX;

        [SerializeField]
        private GameObject skipButton;

        [SerializeField]
        private GameObject reelContainer;

        [SerializeField]
        private GameObject sroboSmile;

        [SerializeField]
        private UILabel statusText;

        [SerializeField]
        private UILabel spinLootText;

        [SerializeField]
        private GameObject spinLootFX;

        [SerializeField]
        private ScoreInfo[] scoreInfo = new ScoreInfo[ScoreCount];

        [SerializeField]
        private UILabel[] payTableText = new UILabel[PayTableCount];

        [SerializeField]
        private GameObject[] reelObject = new GameObject[ReelCount];

        [SerializeField]
        private float[] reelAngle = new float[] { 330, 259, 46, 188, 117 };

        [SerializeField]
        private SoundPlayer BGM;

        [SerializeField]
        private SoundPlayer spinLeverSound;

        [SerializeField]
        private SoundPlayer claimSound;

        [SerializeField]
        private SoundPlayer madeSound;

        [SerializeField]
        private SoundPlayer reelSound;

        [SerializeField]
        private SoundPlayer reelStopSound;

        private State currentState;

        /// <summary>
        /// Returns null when the bonus is not available, so callers must check the result.
        /// Otherwise OnCreate loads the popup by its key, and Initialize resets the UI before the
        /// data step re-enables the labels it needs.
        /// </summary>
        public static PopupDailyBonus Create()
        {
            if (Singleton<DailyBonusInfo>.Instance.Available == false)
                return (null);

            var widget = OnCreate("POPUP.DailyBonus");
            widget.Initialize();
            return (widget);
        }

        public void Initialize()
        {
            SetupUI();
            SetupData();
        }

        /// <summary>
        /// Starts from a clean view: FX, rewards, the reel container and the skip button are turned
        /// off. Then the attendance show clip plays with the idle clip queued behind it.
        /// </summary>
        private void SetupUI()
        {
            CommonTools.SetActive(leverFX, false);
            CommonTools.SetActive(spinLootFX, false);
            CommonTools.SetActive(collectionButton, false);
            CommonTools.SetActive(spinLootText, false);
            CommonTools.SetActive(reelContainer, false);
            CommonTools.SetActive(ResultScore.rewardFX, false);
            CommonTools.SetActive(ResultScore.rewardGlowFX, false);
            CommonTools.SetButtonEnable(skipButton, false);

            foreach (var item in scoreInfo)
            {
                CommonTools.SetActive(item.fx, false);
                CommonTools.SetActive(item.reward, false);
            }

            foreach (var item in boxInfo.boxDatas)
            {
                CommonTools.SetActive(item.moveText, false);
                CommonTools.SetActive(item.rewardContainer, false);
            }

            var _State = contentsFX.target.Play(contentsFX.attendanceShow.name);
            var _State2 = contentsFX.target.PlayQueued(contentsFX.attendanceIdle.name);

            if (BGM != null)
                BGM.Play();
        }

        private void SetupData()
        {
            CurrentState = State.Ready;

            // Boxes opened on earlier claims show their stored percentage, become unclickable and
            // jump to the open-idle pose.
            foreach (var item in Singleton<DailyBonusInfo>.Instance.MultiplierTable)
            {
                var boxData = boxInfo.boxDatas[item.Index];

                CommonTools.SetActive(boxData.reward, true);
                CommonTools.SetEnable(boxData.boxContainer, false);
                var animationState = CommonTools.PlayAnimation(boxData.animation, boxInfo.boxFX.openIdle.name, 1.0f);
                boxData.reward.text = item.Reward + "%";
            }

            foreach (var item in Singleton<DailyBonusInfo>.Instance.PayTable)
            {
                payTableText[item.Index].text = item.Reward.ToString();
            }

            // Passes the count of opened boxes plus one into the localized format. For example,
            // two entries in MultiplierTable give 3.
            statusText.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("POPUP.DAILYBONUS.Status"), Singleton<DailyBonusInfo>.Instance.MultiplierTable.Count + 1);
            // Shows the running multiplier without the fx burst, because the state is still Ready.
            ShowMultiplierScore();
        }

        public State CurrentState
        {
            get { return (currentState); }
            set { currentState = value; }
        }

        public ScoreInfo SpinLootScore
        {
            get { return (scoreInfo[(int)ScoreIndex.SpinLoot]); }
        }

        public ScoreInfo MultiplierScore
        {
            get { return (scoreInfo[(int)ScoreIndex.Multiplier]); }
        }

        public ScoreInfo ResultScore
        {
            get { return (scoreInfo[(int)ScoreIndex.Result]); }
        }

        /// <summary>
        /// Meaningful only after ClaimInfo has been filled by a claim; its Index picks the box that
        /// was opened.
        /// </summary>
        public BoxData ClaimBox
        {
            get { return (boxInfo.boxDatas[Singleton<DailyBonusInfo>.Instance.ClaimInfo.Index]); }
        }

        /// <summary>
        /// Sums the percentages of all earlier boxes, plus the new claim when it is positive. For
        /// example, table rewards 10 and 20 with a claim of 30 give 60.
        /// </summary>
        public long TotalMultiplier
        {
            get
            {
                long multiplier = 0;

                foreach (var item in Singleton<DailyBonusInfo>.Instance.MultiplierTable)
                {
                    multiplier += item.Reward;
                }

                if (Singleton<DailyBonusInfo>.Instance.ClaimInfo.Multiplier > 0)
                    multiplier += Singleton<DailyBonusInfo>.Instance.ClaimInfo.Multiplier;

                return (multiplier);
            }
        }

        /// <summary>
        /// Adds the multiplier as a percentage of the spin loot and truncates the bonus part. For
        /// example, loot 1000 with TotalMultiplier 60 gives 1000 + 600 = 1600.
        /// </summary>
        public long TotalReward
        {
            get
            {
                var loot = Singleton<DailyBonusInfo>.Instance.ClaimInfo.SpinLoot;
                var rate = loot * (TotalMultiplier * 0.01f);
                return (loot + (long)rate);
            }
        }

        /// <summary>
        /// Returns the index of the first pay table row whose reward equals the spin loot, or -1
        /// when no row matches.
        /// </summary>
        public long ResultPayLine
        {
            get
            {
                var result = Singleton<DailyBonusInfo>.Instance.PayTable.Find(x => x.Reward == Singleton<DailyBonusInfo>.Instance.ClaimInfo.SpinLoot);

                if (result != null)
                    return (result.Index);

                return (-1);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Subscribing here and unsubscribing in OnDisable ties claim updates to the time the
            // popup is active.
            Singleton<DailyBonusInfo>.Instance.ActionClaimInfo += OnUpdateClaimInfo;

            // UI적으로 AA를 설정한다.
            SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(true);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            Singleton<DailyBonusInfo>.Instance.ActionClaimInfo -= OnUpdateClaimInfo;

            // UI적으로 AA를 해제된다.
            SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(false);
        }

        /// <summary>
        /// Maps the clicked object back to its box index by reference. A click on any other object
        /// does nothing.
        /// </summary>
        private void OnClickBox(GameObject button)
        {
            for (var i = 0; i < boxInfo.boxDatas.Length; i++)
            {
                if (button == boxInfo.boxDatas[i].boxContainer)
                {
                    SelectBox(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Locks every box and clears Available before sending the request, so neither a second
        /// click nor Create can claim again. The open animation plays while the reply is pending.
        /// </summary>
        private void SelectBox(int index)
        {
            if (Singleton<DailyBonusInfo>.Instance.Available == false)
                return;

            CurrentState = State.Choice;

            foreach (var item in boxInfo.boxDatas)
            {
                CommonTools.SetEnable(item.boxContainer, false);
            }

            CommonTools.SetActive(skipButton, false);
            var animationState = CommonTools.PlayAnimation(boxInfo.boxDatas[index].animation, boxInfo.boxFX.open.name, 1.0f);
            Singleton<DailyBonusInfo>.Instance.Available = false;
            // The body is a JSON object holding the chosen index. For example, box 4 gives
            // {"index":4}.
            SingletonNetwork<SessionService>.Instance.Request("/claim_daily_bonus", "{\"index\":" + index + "}");
        }

        /// <summary>
        /// Runs whenever DailyBonusInfo raises ActionClaimInfo. In Skip it jumps to the slot, fills
        /// both scores and pulls the lever. Otherwise it writes the won percentage on the claimed
        /// box and turns on the moving text and its FX.
        /// </summary>
        private void OnUpdateClaimInfo()
        {
            SpinLootScore.reward.text = Singleton<DailyBonusInfo>.Instance.ClaimInfo.SpinLoot.ToString();

            if (CurrentState == State.Skip)
            {
                var animationState = CommonTools.PlayAnimation(contentsFX.target, contentsFX.slotShow.name, 1);
                ShowMultiplierScore();
                ShowSpinScore();
                // OnClickLever accepts Skip, and because the lever is still enabled it spins at
                // once with short reel times.
                OnClickLever();
            }
            else
            {
                CommonTools.SetActive(ClaimBox.reward, true);
                CommonTools.SetActive(ClaimBox.moveText, true);
                CommonTools.SetActive(ClaimBox.moveTextFX, true);
                ClaimBox.reward.text = Singleton<DailyBonusInfo>.Instance.ClaimInfo.Multiplier + "%";
                ClaimBox.moveText.text = Singleton<DailyBonusInfo>.Instance.ClaimInfo.Multiplier + "%";
            }
        }

        /// <summary>
        /// Not called by name in this class; its name fits a message such as those
        /// PopupDailyBonusFX sends. It settles the claim box and refreshes the total multiplier
        /// with its fx. Outside Skip, it starts the slot one second later.
        /// </summary>
        private void OnMoveBoxText()
        {
            if (claimSound != null)
                claimSound.Play();

            ShowClaimBoxReward();
            ShowMultiplierScore();

            if (CurrentState != State.Skip)
            {
                // Invoke takes the method name as a string, so renaming StartSpinGame silently
                // breaks this step.
                Invoke("StartSpinGame", 1.0f);
            }
        }

        private void ShowClaimBoxReward()
        {
            CommonTools.SetActive(ClaimBox.reward, true);
            CommonTools.SetActive(ClaimBox.moveText, false);
            CommonTools.SetActive(ClaimBox.moveTextFX, false);
        }

        /// <summary>
        /// Keeps the description visible while no percentage has been gained. The fx burst plays
        /// only after Ready, so the first display at setup has no burst.
        /// </summary>
        private void ShowMultiplierScore()
        {
            if (TotalMultiplier == 0)
                return;

            if (CurrentState != State.Ready)
                CommonTools.SetActive(MultiplierScore.fx, true);

            CommonTools.SetActive(MultiplierScore.description, false);
            CommonTools.SetActive(MultiplierScore.reward, true);
            MultiplierScore.reward.text = TotalMultiplier + "%";
        }

        private void StartSpinGame()
        {
            var animationState = contentsFX.target.Play(contentsFX.slotShow.name);
            var animationState2 = contentsFX.target.PlayQueued(contentsFX.slotIdle.name);

            // ShowSpinLever runs 1.2 seconds after the slot show clip starts.
            Invoke("ShowSpinLever", 1.2f);
        }

        /// <summary>
        /// Stops here in Skip, so the lever FX never appears. Otherwise it enters Spin, which
        /// OnClickLever requires.
        /// </summary>
        private void ShowSpinLever()
        {
            if (CurrentState == State.Skip)
                return;

            CurrentState = State.Spin;
            CommonTools.SetActive(leverFX, true);
        }

        /// <summary>
        /// Checks the state and the lever's enabled flag, then disables the lever before spinning,
        /// so a second click cannot start a second spin.
        /// </summary>
        private void OnClickLever()
        {
            if (CurrentState != State.Spin && CurrentState != State.Skip)
                return;

            if (CommonTools.GetEnable(lever) == false)
                return;

            if (spinLeverSound != null)
                spinLeverSound.Play();

            CommonTools.SetEnable(lever, false);
            var _State = sroboFX.target.Play(sroboFX.run.name);
            var _State2 = sroboFX.target.PlayQueued(sroboFX.idle.name);
            leverFX.SetActive(false);

            if (CurrentState == State.Skip)
            {
                OnSpin();
            }
            else
            {
                // Pulls the lever to 140 degrees. When that finishes, it swings the lever back and
                // starts the reels at the same moment.
                var eventSystem = LeanTween.rotateLocal(lever, new Vector3(140, lever.transform.localEulerAngles.y, lever.transform.localEulerAngles.z), 0.2f)
                    .setOnComplete(() =>
                    {
                        LeanTween.rotateLocal(lever, new Vector3(-85.95959f, lever.transform.localEulerAngles.y, lever.transform.localEulerAngles.z), 0.2f);
                        OnSpin();
                    }
                    );
            }
        }

        /// <summary>
        /// Chooses a symbol for each reel that matches the result. Each reel then turns whole
        /// rotations from a random face and lands on that symbol's angle.
        /// </summary>
        private void OnSpin()
        {
            if (reelSound != null)
                reelSound.Play();

            sroboSmile.SetActive(false);
            reelContainer.SetActive(true);
            var maxRotateTime = 0.0f;
            long[] spinPayLine = new long[ReelCount];

            // For AnyTwo, the first two reels share a random symbol 0..4, and the third is offset
            // by 1..4 modulo 5, so it never matches them. For example, point 3 with offset 4 gives
            // 2.
            if (ResultPayLine == (long)PayLine.AnyTwo)
            {
                var point = UnityEngine.Random.Range(0, PayTableCount - 2);
                spinPayLine[0] = point;
                spinPayLine[1] = point;
                spinPayLine[2] = (point + UnityEngine.Random.Range(1, PayTableCount - 2)) % (PayTableCount - 2);
            }
            else if (ResultPayLine == (long)PayLine.AnyOne)
            {
                // For AnyOne, the second and third reels each differ from the first but may equal
                // each other.
                var point = UnityEngine.Random.Range(0, PayTableCount - 2);
                spinPayLine[0] = point;
                spinPayLine[1] = (point + UnityEngine.Random.Range(1, PayTableCount - 2)) % (PayTableCount - 2);
                spinPayLine[2] = (point + UnityEngine.Random.Range(1, PayTableCount - 2)) % (PayTableCount - 2);
            }
            else
            {
                // Every other result shows the same pay line symbol on all three reels.
                for (var i = 0; i < ReelCount; i++)
                {
                    spinPayLine[i] = ResultPayLine;
                }
            }

            for (var i = 0; i < reelObject.Length; i++)
            {
                float rotateTime;

                // Skip uses 0.1 seconds per reel; a normal spin picks a random time between 1.5
                // and 3 seconds.
                if (CurrentState == State.Skip)
                    rotateTime = 0.1f;
                else
                    rotateTime = UnityEngine.Random.Range(1.5f, 3.0f);

                // About 3000 degrees per second, cut down to whole turns. For example, 2.0 seconds
                // gives 6000 degrees, or 16 turns, which is 5760 plus the symbol angle. In Skip,
                // 0.1 seconds gives 300 degrees, zero turns, and only the symbol angle.
                var rotateAngle = 3000 * rotateTime;
                var count = (int)(rotateAngle / 360.0f);

                rotateAngle = count * 360.0f + reelAngle[spinPayLine[i]];

                maxRotateTime = Mathf.Max(maxRotateTime, rotateTime);

                // Puts each reel on a random symbol face before the tween, so the spin does not
                // start from the last result.
                reelObject[i].transform.localEulerAngles = new Vector3(
                    reelObject[i].transform.localEulerAngles.x,
                    reelObject[i].transform.localEulerAngles.y,
                    reelAngle[Random.Range(0, PayTableCount - 2)]);

                LeanTween.rotateLocal(reelObject[i], new Vector3(reelObject[i].transform.localEulerAngles.x, reelObject[i].transform.localEulerAngles.y, rotateAngle), rotateTime)
                    .setEase(LeanTweenType.easeInOutElastic)
                    .setOnComplete(() =>
                    {
                        // Runs once per reel, so the stop sound plays three times and the loop
                        // sound is stopped by the first reel to finish.
                        if (reelSound != null)
                            reelSound.Stop();

                        if (reelStopSound != null)
                            reelStopSound.Play();
                    });
            }

            // The result waits for the slowest reel plus half a second.
            Invoke("ShowSpinResult", maxRotateTime + 0.5f);
        }

        /// <summary>
        /// Outside Skip, it reveals the loot text with an elastic scale tween. In both paths the
        /// robot plays its win clip, and the symbol animation for the result pay line plays.
        /// </summary>
        private void ShowSpinResult()
        {
            if (CurrentState != State.Skip)
            {
                CommonTools.SetActive(spinLootText, true);
                spinLootText.text = Singleton<DailyBonusInfo>.Instance.ClaimInfo.SpinLoot.ToString();

                var eventSystem = LeanTween.scale(spinLootText.gameObject, new Vector3(32, 32, 1), 1.0f)
                .setEase(LeanTweenType.easeInOutElastic);
            }

            var _State = sroboFX.target.Play(sroboFX.win.name);
            var _State2 = sroboFX.target.PlayQueued(sroboFX.idle.name);

            var ani = symbolFX.target.Play(symbolFX.symbolsFX[ResultPayLine].show.name);
            var ani2 = symbolFX.target.PlayQueued(symbolFX.symbolsFX[ResultPayLine].idle.name);


            if (madeSound != null)
                madeSound.Play();
        }

        /// <summary>
        /// Not called by name in this class; it switches on the spin loot FX object.
        /// </summary>
        private void OnMoveSpinScore()
        {
            CommonTools.SetActive(spinLootFX, true);
        }

        /// <summary>
        /// Public step that fills the spin loot score and moves straight on to the final result, in
        /// Skip as in a normal run.
        /// </summary>
        public void ShowSpinScore()
        {
            CommonTools.SetActive(SpinLootScore.fx, true);
            CommonTools.SetActive(SpinLootScore.reward, true);
            SpinLootScore.reward.text = Singleton<DailyBonusInfo>.Instance.ClaimInfo.SpinLoot.ToString();

            ShowResult();
        }

        /// <summary>
        /// Hides the collect button while the result reward FX plays, and shows it again after that
        /// FX's AnimationTime.
        /// </summary>
        private void ShowResult()
        {
            CommonTools.SetActive(collectionButton, false);
            CommonTools.SetActive(collectionButtonFX, false);
            CommonTools.SetActive(ResultScore.fx, true);
            CommonTools.SetActive(ResultScore.rewardFX, true);
            CommonTools.SetActive(ResultScore.rewardGlowFX, true);

            if (claimSound != null)
                claimSound.Play();

            if (CurrentState != State.Skip)
            { 
                var eventSystem = LeanTween.scale(collectionButton, collectionButton.transform.localScale, 1.0f)
                .setEase(LeanTweenType.easeInOutElastic);
            }

            foreach (var item in scoreInfo)
            {
                CommonTools.SetActive(item.description, false);
            }

            // TotalReward goes to the money text, and the collect button waits for that text's
            // AnimationTime before appearing.
            ResultScore.rewardFX.Money = TotalReward;
            Invoke("ShowCollectButton", ResultScore.rewardFX.AnimationTime);
        }

        /// <summary>
        /// Swaps the reward glow for the collect button and its FX.
        /// </summary>
        private void ShowCollectButton()
        {
            CommonTools.SetActive(ResultScore.rewardGlowFX, false);
            CommonTools.SetActive(collectionButtonFX, true);
            CommonTools.SetActive(collectionButton, true);
        }

        /// <summary>
        /// Accepted only in Ready with the skip button enabled. It enters Skip and claims a random
        /// unopened box on the player's behalf.
        /// </summary>
        private void OnClickSkip()
        {
            if (CurrentState != State.Ready)
                return;

            if (CommonTools.GetEnable(skipButton) == false)
                return;

            CurrentState = State.Skip;
            CommonTools.SetButtonEnable(skipButton, false);

            var selectIndex = 0;
            // startBox counts only unopened boxes. For example, with opened indices 1 and 4 and
            // startBox 2, the walk passes 0 and 2 and selects 3. If no box is found, selectIndex
            // stays 0.
            var startBox = UnityEngine.Random.Range(0, BoxCount - Singleton<DailyBonusInfo>.Instance.MultiplierTable.Count);
            for (var i = 0; i < BoxCount; i++)
            {
                if (Singleton<DailyBonusInfo>.Instance.MultiplierTable.Find(x => x.Index == i) == null)
                {
                    if (startBox == 0)
                    {
                        selectIndex = i;
                        break;
                    }
                    else
                    {
                        --startBox;
                    }
                }
            }
            // Like SelectBox, it clears Available and then sends the same claim request.
            // OnUpdateClaimInfo then takes the Skip path.
            Singleton<DailyBonusInfo>.Instance.Available = false;
            SingletonNetwork<SessionService>.Instance.Request("/claim_daily_bonus", "{\"index\":" + selectIndex + "}");
        }

        /// <summary>
        /// The only place in this class that turns the skip button on after SetupUI disables it.
        /// </summary>
        private void OnEnableSkipButton()
        {
            CommonTools.SetButtonEnable(skipButton, true);
        }

        /// <summary>
        /// Escape is treated as a skip request, which does nothing outside Ready, and the method
        /// returns true in every case.
        /// </summary>
        public override bool OnKeyUpEscape()
        {
            OnClickSkip();
            return (true);
        }
    }
}
