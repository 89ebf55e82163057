/*
 * Runs the timed slicing stage of the special game. Run activates it, and StartGame plays an
 * intro, enables the target's collider and loads the play time. Each slice reaches Cutting, which
 * counts the cut in the gauge's current section, raises the gauge, adds a share of the bet to the
 * running total and schedules the gauge to start falling after cuttingGap. Update drains the gauge
 * in steps, counts the play time down once a second and mirrors the fever state. When time runs
 * out, EndCutting stops slicing and reports the three per-section cut counts to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.ELTATEC;
using EVDALIX.Tools;
using EVDALIX.ELTATEC.SlotMachineB0;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Cutting")]
    public class SlotSpecialGameCutting : SlotBonusGameSlice
    {
        /// <summary>
        /// Seconds after the last cut before the gauge starts to fall; each new cut restarts this
        /// wait.
        /// </summary>
        [SerializeField]
        protected float cuttingGap = 0.5f;

        /// <summary>
        /// Seconds between gauge decrease steps once the gauge is falling.
        /// </summary>
        [SerializeField]
        protected float decreaseGap = 0.1f;

        [SerializeField]
        protected SlotSpecialGameCuttingTarget cuttingTarget;

        [SerializeField]
        protected SlotSpecialGameGauge gauge;

        /// <summary>
        /// Gauge rise per cut, indexed by the gauge's current section; decrease below is the fall
        /// per step, indexed the same way.
        /// </summary>
        [SerializeField]
        protected int[] increase;

        [SerializeField]
        protected int[] decrease;

        [SerializeField]
        protected GameObject start;

        [SerializeField]
        protected GameObject fever;

        [SerializeField]
        protected GameObject timer;

        [SerializeField]
        protected Animation intro;

        [SerializeField]
        protected AnimationClip introClip;

        [SerializeField]
        protected UISpriteText rewardMoney;

        [SerializeField]
        protected GameObject[] moneyPopup;

        [SerializeField]
        protected Transform moneyPopupRoot;

        //보너스 게임 시간
        [SerializeField]
        protected float cuttingTime = 10000f;

        [SerializeField]
        protected Vector3 moneyPopupCenter = Vector3.zero;

        [SerializeField]
        protected Vector3 moneyPopupScale = Vector3.zero;

        /// <summary>
        /// Cut counts per gauge section, sent to the server when the stage ends.
        /// </summary>
        protected int[] cutting = new int[3];
        protected bool decreaseGauge;
        /// <summary>
        /// Time since the last gauge decrease step.
        /// </summary>
        protected float decreseTime;
        protected bool checkLimitTime;
        protected float checkTime;
        /// <summary>
        /// Seconds of play left; Update counts it down in whole seconds.
        /// </summary>
        protected float gamePlayTime;
        protected long totalRewardMoney;

        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        protected SlotGRC Server
        {
            get { return UIBaseLayout<SlotGRC>.Instance; }
        }

        public int CuttingResult
        {
            get { return cuttingTarget.GetCuttingResult(); }
        }

        /// <summary>
        /// Setting this also refreshes the on-screen total.
        /// </summary>
        protected long TotalRewardMoney
        {
            get { return totalRewardMoney; }
            set
            {
                totalRewardMoney = value;
                rewardMoney.Text = CommonTools.MoneyFormat(totalRewardMoney);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // Awake calls Reset, so the stage starts hidden with its collider off until Run is
            // called.
            Reset();
            cuttingTarget.name = TargetName;
        }

        /// <summary>
        /// 오브젝트 초기화
        /// </summary>
        public void Reset()
        {
            if (trailRenderer != null) trailRenderer.gameObject.SetActive(false);
            Array.Clear(cutting, 0, cutting.Length);
            cuttingTarget.GetComponent<Collider2D>().enabled = false;
            gauge.Reset();
            cuttingTarget.Reset();
            decreaseGauge = false;
            decreseTime = 0f;
            checkLimitTime = false;
            checkTime = 0f;
            CommonTools.SetActive(start, false);
            CommonTools.SetActive(timer, false);
            CommonTools.SetActive(gameObject, false);
        }

        public void Run()
        {
            gameObject.SetActive(true);
            // Reset leaves the object inactive, so it has to be reactivated before the coroutine
            // can start.
            StartCoroutine("StartGame");
        }

        // 보너스 게임 시작
        protected IEnumerator StartGame()
        {
            SlotBonusGameMoneyPopup.Clear(moneyPopupRoot);
            // The shown total starts from the total bet, and each cut adds to it.
            TotalRewardMoney = Machine.TotalBetMoney;
            if (intro != null)
            {
                intro.Play(introClip.name);
                while (intro.IsPlaying(introClip.name)) yield return null;
            }

            CommonTools.SetActive(start, true);
            AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameStartSound);
            if (trailRenderer != null) trailRenderer.gameObject.SetActive(true);
            // Slicing is enabled only after the intro has played.
            cuttingTarget.GetComponent<Collider2D>().enabled = true;
            checkLimitTime = true;
            checkTime = 0f;
            // Play time is chosen by the bonus symbol count, so NumberOfBonusSymbols must be at
            // least 1; for example, 3 symbols read cuttingPlayTime[2].
            gamePlayTime = UIBaseLayout<SlotLogic>.Instance.SpecialGameSettingsData.cuttingPlayTime[Machine.NumberOfBonusSymbols - 1];
        }

        protected override void Update()
        {
            base.Update();
            if (decreaseGauge)
            {
                decreseTime += Time.deltaTime;
                // With a decreaseGap of 0.1, the gauge drops by decrease[section] about ten times
                // a second until it reports no more decrease, which also stops the target's
                // animation.
                if (decreseTime > decreaseGap)
                {
                    decreseTime = 0f;
                    gauge.Decrease(decrease[gauge.CurrentSection]);
                    cuttingTarget.DecreaseGauge(gauge.CurrentSection);
                    if (gauge.IsNoMoreDecrease)
                    {
                        decreaseGauge = false;
                        cuttingTarget.StopAni(false);
                    }
                }
            }

            if (checkLimitTime)
            {
                checkTime += Time.deltaTime;
                // gamePlayTime loses one per elapsed second. Starting from 10, the timer appears
                // and the time sound plays when 2 are left and again at 1, and EndCutting runs
                // when it reaches 0.
                if (checkTime >= 1.0f)
                {
                    checkTime = 0f;
                    gamePlayTime--;
                    if (gamePlayTime <= 0f)
                    {
                        checkLimitTime = false;
                        EndCutting();
                    }
                    else if (gamePlayTime <= 2f)
                    {
                        AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameTimeSound);
                        CommonTools.SetActive(timer, true);
                    }
                }
            }

            if (fever != null) fever.SetActive(gauge.IsFever);
        }

        protected void Cutting()
        {
            if(gauge.IsFever)
            {
                AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameFeverSound);
            }

            // A cut halts any falling and cancels a pending start, so steady cutting keeps the
            // gauge from dropping.
            decreaseGauge = false;
            CancelInvoke("DecreaseGauge");

            // The section is read before Increase, so the cut is credited to the section the gauge
            // was in when it was hit.
            cutting[gauge.CurrentSection]++;
            gauge.Increase(increase[gauge.CurrentSection]);
            cuttingTarget.IncreaseGauge(gauge.CurrentSection);

            //금액 계산
            long totalRewardMoney = Machine.TotalBetMoney * UIBaseLayout<SlotLogic>.Instance.SpecialGameSettingsData.moneyPerCut[gauge.CurrentSection] / 100;
            // The popup lands at a random offset within plus or minus moneyPopupScale around
            // moneyPopupCenter; with the default zero scale it lands exactly on the center.
            Vector3 rewardPosition = new Vector3(UnityEngine.Random.Range(-moneyPopupScale.x, moneyPopupScale.x), UnityEngine.Random.Range(-moneyPopupScale.y, moneyPopupScale.y), 0f) + moneyPopupCenter;
            // The amount is TotalBetMoney times the section's moneyPerCut, divided by 100 with
            // integer truncation; for example, a bet of 1000 and a rate of 15 give 150.
            SlotBonusGameMoneyPopup.Create(moneyPopupRoot, moneyPopup[gauge.CurrentSection], rewardPosition, totalRewardMoney);
            TotalRewardMoney += totalRewardMoney;

            Invoke("DecreaseGauge", cuttingGap);
        }

        protected void DecreaseGauge()
        {
            decreaseGauge = true;
            decreseTime = 0f;
        }

        protected void EndCutting()
        {
            if (trailRenderer != null) trailRenderer.gameObject.SetActive(false);
            decreaseGauge = false;
            CancelInvoke("DecreaseGauge");
            gauge.Stop();
            cuttingTarget.StopAni(true);
            // The three counts go to the server in section order 0, 1, 2.
            Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, TAGID._SpecialGameCuttingReport_Tag, cutting[0], cutting[1], cutting[2]);
        }
    }
}
