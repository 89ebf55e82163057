/*
 * Runs the slicing bonus round: while the left mouse button is held, Update samples the pointer
 * into a short world-space trail and slices sprites along it. Each cut becomes combo, money and
 * popup feedback, or a penalty if the sprite is a trap. PlayGame or ReconnectGame shows the round,
 * and the start button runs StartGame, which plays the popup, intro and wave animations in turn
 * before starting the current stage. OnRestore and OnResult take wave, money and multiplier values
 * from outside, and NextStage reports the combo count to the server. OnGameOver picks a result
 * clip by win tier before control returns to the machine, and Reset puts everything back to idle
 * and hides the object.
 */
using EVDALIX.ELTATEC.SlotMachineB0;
using EVDALIX.Tools;
using EVDALIX.UI;
using System;
using System.Collections;
using UnityEngine;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame")]
    public class SlotBonusGame : SlotBonusGameSlice
    {
        /// <summary>
        /// Indexed by CurrentGameStageIndex, so the wave number decides which stage StartGame,
        /// ContinueGame and OnResult start.
        /// </summary>
        [SerializeField]         protected SlotBonusGameStage[] gameStages;
        [SerializeField]         protected SlotBonusGameCombo combo;
        [SerializeField]         protected SlotBonusGameCharacter character;
        [SerializeField]         protected GameObject popup;
        [SerializeField]         protected GameObject wave;
        [SerializeField]         protected GameObject score;
        [SerializeField]         protected UILabel waveLabel;

        [SerializeField]         protected Animation rewardMoneyAnimation;
        [SerializeField]         protected UILabel rewardMoney;
        [SerializeField]         protected Animation rewardMultipleAnimation;
        [SerializeField]         protected UILabel rewardMultiple;

        [SerializeField]         protected GameObject[] moneyPopup;
        [SerializeField]         protected Transform moneyPopupRoot;

        /// <summary>
        /// Zero-based wave index; the wave label shows it plus one.
        /// </summary>
        protected int currentGameStageIndex      = 0;
        /// <summary>
        /// Set while a cutting sound is playing and cleared 0.3 seconds later by
        /// ResetPlayCuttingSound, so a long swipe plays the sound at most once in that window.
        /// </summary>
        protected bool playCuttingSound          = false;
        /// <summary>
        /// Holds the running StartGame coroutine so that repeated start clicks are ignored until it
        /// finishes or Reset clears it.
        /// </summary>
        protected IEnumerator startGameFx         = null;

        protected long money                     = 0;
        protected int multiple                   = 0;

        /// <summary>
        /// Always rewrites the label, but plays the total-money animation only when the value
        /// changes, so assigning the same amount just refreshes the text.
        /// </summary>
        public long Money { get { return money; } set { rewardMoney.text = CommonTools.MoneyFormat(value, MoneyCurrency.None, MoneyType.OneUnit, true, false, true, true); if (money != value) { money = value; rewardMoneyAnimation.Stop(); rewardMoneyAnimation.Play("BONUSGAME.TotalMoney"); } } }
        /// <summary>
        /// Shows the value as X followed by the number, so 3 becomes X3; like Money, it animates
        /// only when the value changes.
        /// </summary>
        public int Multiple { get { return multiple; } set { rewardMultiple.text = string.Format("X{0}", value); if (multiple != value) { multiple = value; rewardMultipleAnimation.Stop(); rewardMultipleAnimation.Play("BONUSGAME.TotalMulti"); } } }
        public long RewardBonusGame { get; set; }

        protected SlotLogic Logic { get { return SlotLogic.Instance; } }
        protected SlotMachine Machine { get { return GameMain.Instance as SlotMachine; } }
        protected SlotGRC Server { get { return SlotGRC.Instance; } }

        public int CurrentGameStageIndex { get { return currentGameStageIndex; } set { currentGameStageIndex = value; } }
        public SlotBonusGameStage CurrentGameStage { get { return gameStages[CurrentGameStageIndex]; } }

        /// <summary>
        /// A sample is taken at most once per mouseRecordInterval. A sample is dropped once it is
        /// older than mouseRecordInterval times maxMousePositions, so the list holds only the last
        /// short stretch of the swipe.
        /// </summary>
        protected override void Update()
        {
            if (Input.GetMouseButton(0))
            {
                bool recodeMousePosition = false;
                mouseRecordTimer -= Time.deltaTime;
                if (mouseRecordTimer <= 0)
                {
                    Rect rectFullScreen = new Rect(0, 0, Screen.width, Screen.height);
                    if (!rectFullScreen.Contains(Input.mousePosition))
                    {
                        // Returning here also skips the trail update and the clearing of
                        // slicedSpriteInfo for this frame.
                        return;
                    }

                    MousePosition mp = new MousePosition();
                    mp.worldPosition = trailCamera.ScreenToWorldPoint(Input.mousePosition);
                    mp.time = Time.time;
                    mousePositions.Add(mp);
                    mouseRecordTimer = mouseRecordInterval;
                    recodeMousePosition = true;

                    if (mousePositions.Count > maxMousePositions)
                    {
                        mousePositions.RemoveAt(0);
                    }
                }

                if (mousePositions.Count > 0)
                {
                    // Only the oldest sample is removed per frame, so stale samples drain one at a
                    // time.
                    if (Time.time - mousePositions[0].time > mouseRecordInterval * maxMousePositions)
                    {
                        mousePositions.RemoveAt(0);
                    }
                }

                // Slicing runs only on frames that added a sample, cutting from each older sample
                // to the newest one.
                if (recodeMousePosition)
                {
                    Vector3 firstWorldMousePosition = mousePositions[0].worldPosition;
                    Vector3 lastWorldMousePosition = mousePositions[mousePositions.Count - 1].worldPosition;

                    for (int i = 0; i < mousePositions.Count - 1; ++i)
                    {
                        SpriteSlicer2D.SliceAllSprites(mousePositions[i].worldPosition, mousePositions[mousePositions.Count - 1].worldPosition, false, ref slicedSpriteInfo, targetName, special);
                        // The first segment that cuts anything ends the check: all of its hits are
                        // scored, the samples are cleared and the loop stops, so the same swipe is
                        // not scored again on later segments.
                        if (slicedSpriteInfo.Count > 0)
                        {
                            for (int j = 0; j < slicedSpriteInfo.Count; ++j)
                            {
                                var slice = slicedSpriteInfo[j].SlicedObject.GetComponent<SlotBonusGameItem>();

                                // Hitting a trap plays the bad reaction, vibrates the device and
                                // cancels the combo.
                                if (slice.IsTrap)
                                {
                                    if (character != null)
                                    {
                                        character.PlayBad();
                                    }
                                    SingletonNetwork<Vibration>.Instance.Vibrate(100, 1);
                                    combo.Cancel(true);
                                }
                                else
                                {
                                    combo.Show(slicedSpriteInfo[j].SlicedObject.transform.localPosition);

                                    GameObject popup = null;
                                    // Popup size follows the combo count: up to ComboSmallCutline
                                    // uses the first prefab, up to ComboMiddleCutline the second,
                                    // and anything above that the third.
                                    if (combo.CurrentCombo <= Logic.ComboSmallCutline)
                                    {
                                        popup = moneyPopup[0];
                                    }
                                    else if (combo.CurrentCombo <= Logic.ComboMiddleCutline)
                                    {
                                        popup = moneyPopup[1];
                                    }
                                    else
                                    {
                                        popup = moneyPopup[2];
                                    }

                                    // The reward is a percentage of the total bet. For example, a
                                    // bet of 1000 with GetBonusGameMoney returning 15 gives 1000 *
                                    // 15 / 100 = 150; multiplying before the integer division
                                    // keeps the percentage from being truncated first.
                                    long money = Machine.TotalBetMoney * Logic.GetBonusGameMoney(combo.CurrentCombo) / 100;
                                    Money += money;
                                    SlotBonusGameMoneyPopup.Create(moneyPopupRoot, popup, slicedSpriteInfo[j].SlicedObject.transform.localPosition, money);
                                }
                            }

                            mousePositions.Clear();
                            break;
                        }
                        else
                        {
                            // When nothing is cut, a swipe at least 0.6 world units long between
                            // the oldest and newest samples plays the cutting sound once.
                            float dist = Mathf.Abs(Vector3.Distance(firstWorldMousePosition, lastWorldMousePosition));
                            if (dist >= 0.6f && playCuttingSound == false)
                            {
                                playCuttingSound = true;
                                AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.CuttingSound, 0, false, false, false, 1, 1);
                                Invoke("ResetPlayCuttingSound", 0.3f);
                            }
                        }
                    }
                }

                // The trail follows the pointer on every frame the button is held, with its local
                // z forced to 0.
                if (trailRenderer != null)
                {
                    Vector3 now_mousepos = trailCamera.ScreenToWorldPoint(Input.mousePosition);
                    trailRenderer.transform.position = now_mousepos;
                    trailRenderer.transform.localPosition = new Vector3(trailRenderer.transform.localPosition.x, trailRenderer.transform.localPosition.y, 0);
                }
            }
            else
            {
                // Releasing the button drops the recorded swipe, so the next press starts a new
                // one.
                mousePositions.Clear();
            }

            slicedSpriteInfo.Clear();
        }

        protected void ResetPlayCuttingSound()
        {
            playCuttingSound = false;
        }

        /// <summary>
        /// Money starts at the total bet rather than zero. Deactivating the object at the end stops
        /// any coroutine still running on it, so startGameFx is cleared first to let the next start
        /// click run.
        /// </summary>
        public void Reset()
        {
            startGameFx = null;
            CurrentGameStageIndex = 0;
            Money = Machine.TotalBetMoney;
            Multiple = 0;
            RewardBonusGame = 0;

            if (trailRenderer != null)
            {
                trailRenderer.gameObject.SetActive(false);
            }

            for (int i = 0; i < gameStages.Length; ++i)
            {
                gameStages[i].Reset();
            }
            combo.Reset();

            // UI
            waveLabel.text = CurrentGameStageIndex.ToString();
            CommonTools.SetActive(wave, false);
            CommonTools.SetActive(popup, false);
            CommonTools.SetActive(score, false);
            if (character != null)
            {
                character.gameObject.SetActive(false);
            }

            gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the round but does not start a stage; that waits for OnClickStart. The label is
        /// set to the bet directly, without changing the money field.
        /// </summary>
        public void PlayGame()
        {
            gameObject.SetActive(true);
            rewardMoney.text = CommonTools.MoneyFormat(Machine.TotalBetMoney, MoneyCurrency.None, MoneyType.OneUnit, true, false, true, true);

            if (Machine.NumberOfBonusSymbols > 0)
            {
                // The starting multiplier is read at index bonus symbol count minus one, so three
                // bonus symbols use entry 2; with no bonus symbols the multiplier keeps its
                // current value.
                Multiple = Logic.BonusGameSettingsData.initialMultiple[Machine.NumberOfBonusSymbols - 1];
            }

            SlotBonusGameMoneyPopup.Clear(moneyPopupRoot);
            GetComponent<Animation>().Play();

            Machine.PlayBGM(SlotMachineB0State.SMB0S_BonusGameStart);
        }

        /// <summary>
        /// Resumes a round after reconnecting: it closes the reels and takes the shorter Start3
        /// path through ContinueGame, without the start popup or the startGameFx guard.
        /// </summary>
        public void ReconnectGame()
        {
            SlotBonusGameMoneyPopup.Clear(moneyPopupRoot);
            Machine.ReelPlayer.Close();

            gameObject.SetActive(true);
            StartCoroutine(ContinueGame());
            Machine.PlayBGM(SlotMachineB0State.SMB0S_BonusGameStart);
        }

        protected void OnClickStart()
        {
            if (startGameFx == null)
            {
                // The coroutine is stored before it runs, so the null check blocks further clicks.
                StartCoroutine(startGameFx = StartGame());
            }
        }

        /// <summary>
        /// Each animation is awaited by polling isPlaying every frame. The stage starts only after
        /// the popup close, the Start2 intro and the wave banner have all finished.
        /// </summary>
        protected IEnumerator StartGame()
        {
            Animation popupAni = popup.GetComponent<Animation>();
            popupAni.Play("BONUSGAME.Popup.Close");
            while (popupAni.isPlaying)
            {
                yield return null;
            }

            if (score != null)
            {
                score.SetActive(true);
            }

            popupAni = GetComponent<Animation>();
            popupAni.Play("BONUSGAME.Start2");

            if (character != null)
            {
                character.gameObject.SetActive(true);
            }

            while (popupAni.isPlaying)
            {
                yield return null;
            }

            if (trailRenderer != null)
            {
                trailRenderer.gameObject.SetActive(true);
            }
            // Waves are shown one-based, so index 0 appears as 1.
            waveLabel.text = (CurrentGameStageIndex + 1).ToString();
            wave.SetActive(true);
            AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.BonusGameWaveSound, 0, false, false, false, 1, 1);
            while (wave.GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }

            wave.SetActive(false);

            CurrentGameStage.StartGame();
            // Clearing this lets the start button work again.
            startGameFx = null;
        }

        protected IEnumerator ContinueGame()
        {
            Animation popupAni = GetComponent<Animation>();
            popupAni.Play("BONUSGAME.Start3");

            if (score != null)
            {
                score.SetActive(true);
            }

            while (popupAni.isPlaying)
            {
                yield return null;
            }

            if (trailRenderer != null)
            {
                trailRenderer.gameObject.SetActive(true);
            }

            waveLabel.text = (CurrentGameStageIndex + 1).ToString();
            wave.SetActive(true);
            SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.BonusGameWaveSound, 0, false, false, false, 1, 1);
            while (wave.GetComponent<Animation>().isPlaying)
            {
                yield return null;
            }

            wave.SetActive(false);
            CurrentGameStage.StartGame();
        }

        /// <summary>
        /// Sets wave, money and multiplier from saved values; the Money and Multiple setters update
        /// their labels.
        /// </summary>
        public void OnRestore(int bonusGameWave, long money, int multiple)
        {
            CurrentGameStageIndex = bonusGameWave;
            Money = money;
            Multiple = multiple;
        }

        /// <summary>
        /// In the result state the round ends: the combo frame closes, the game-over sequence
        /// plays, and then control returns to the machine. In any other state the given wave
        /// becomes current, and its banner plays before that stage starts.
        /// </summary>
        public IEnumerator OnResult(int bonusGameWave, long rewardBonusGame)
        {
            Multiple = multiple;
            if (Machine.State == SlotMachineB0State.SMB0S_BonusGameResult)
            {
                RewardBonusGame = rewardBonusGame;
                // Each step is awaited in turn, so the result animations do not overlap.
                yield return StartCoroutine(combo.BigFrameClose());

                yield return StartCoroutine(OnGameOver());

                Machine.OnResult(SlotMachine.PlayMode.Playing);
            }
            else
            {
                CurrentGameStageIndex = bonusGameWave;
                waveLabel.text = (CurrentGameStageIndex + 1).ToString();
                wave.SetActive(true);
                AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.BonusGameWaveSound, 0, false, false, false, 1, 1);
                while (wave.GetComponent<Animation>().isPlaying)
                {
                    yield return null;
                }

                wave.SetActive(false);
                CurrentGameStage.StartGame();
            }
        }

        /// <summary>
        /// Win tiers are tested from highest to lowest, so a reward that counts as both a mega win
        /// and a big win gets the MegaWin clip. Anything below BigWin gets the Bad clip and the
        /// lose sound.
        /// </summary>
        private IEnumerator OnGameOver()
        {
            combo.UpdateMultiple(Logic.GetBonusGameMultiple(combo.CurrentCombo), true);
            // Gives the final multiplier display two seconds before the result plays.
            yield return new WaitForSeconds(2f);

            if (trailRenderer != null)
            {
                trailRenderer.gameObject.SetActive(false);
            }
            string projectID = "BONUSGAME.Result.";

            bool alawysBad = false;
            if (Logic.IsMegaWin(Machine.TotalBetMoney, RewardBonusGame))
            {
                projectID += "MegaWin";
            }
            else if (Logic.IsSuperWin(Machine.TotalBetMoney, RewardBonusGame))
            {
                projectID += "SuperWin";
            }
            else if (Logic.IsBigWin(Machine.TotalBetMoney, RewardBonusGame))
            {
                projectID += "BigWin";
            }
            else
            {
                projectID += "Bad";
                alawysBad = true;
            }

            if (alawysBad)
            {
                if (character != null)
                {
                    character.ResultBad();
                }
                AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.BonusGameLoseSound, 0, false, false, false, 1, 1);
            }
            else
            {
                if (character != null)
                {
                    character.ResultGood();
                }
                AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.BonusGameWinSound, 0, false, false, false, 1, 1);

            }

            // The clip name is built from the tier, for example BONUSGAME.Result.SuperWin. The
            // coroutine waits for the clip's full length, so the caller resumes only after it
            // ends.
            GetComponent<Animation>().Play(projectID);
            yield return new WaitForSeconds(GetComponent<Animation>().GetClip(projectID).length);
        }

        /// <summary>
        /// Reports the current combo count to the server as the only value of the bonus game
        /// report.
        /// </summary>
        public void NextStage()
        {
            Server.SendToGRC(ELTATEC.GameAdlGroupID.GAGID_SlotMachineB0,
                ELTATEC.SlotMachineB0.TAGID._BonusGameReport_Tag, new long[] { combo.CurrentCombo });
        }

        /// <summary>
        /// Cancels the combo with the flag set to false, whereas the trap path in Update passes
        /// true.
        /// </summary>
        public void CancelCombo()
        {
            combo.Cancel(false);
        }
    }
}
