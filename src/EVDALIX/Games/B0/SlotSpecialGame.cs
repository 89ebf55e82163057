/*
 * Runs the special game's screen flow. PlayGame shows the screen and plays an optional intro, then
 * the root Animation and the bonus music. Closing the guide popup starts the cutting stage.
 * OnCuttingResult waits two seconds, hides cutting and opens the finish stage with the cutting
 * result. OnResult waits out the finish and close clips and then hands control back to the
 * machine. The reconnect entries replay the screen from reconnect clips instead of the intro.
 * RewardSpecialGame is set by OnResult and zeroed by Reset.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineB0;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame")]
    public class SlotSpecialGame : UIBaseWidget
    {
        [SerializeField]
        protected GameObject guidePopup;

        [SerializeField]
        protected SlotSpecialGameCutting cutting;

        [SerializeField]
        protected SlotSpecialGameFinish finish;

        [SerializeField]
        protected UIMoneySpriteText reward;

        [SerializeField]
        protected Animation intro;

        public long RewardSpecialGame { get; set; }

        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        public void Reset()
        {
            RewardSpecialGame = 0;
            reward.Money = 0; reward.Reset();
            cutting.Reset();
            finish.Reset();
            // The panel is made transparent and the guide is hidden only on setups that have an
            // intro clip.
            if (intro != null)
            {
                GetComponent<UIPanel>().alpha = 0f;
                CommonTools.SetActive(guidePopup, false);
            }
            CommonTools.SetActive(reward, false);
            gameObject.SetActive(false);
        }

        // 보너스 게임 시작
        public void PlayGame()
        {
            gameObject.SetActive(true);
            // The object is activated first because a coroutine cannot be started on an inactive
            // GameObject.
            StartCoroutine("ShowIntro");
        }

        public void PlayBGM()
        {
            Machine.PlayBGM(SlotMachineB0State.SMB0S_BonusGameStart);
        }

        public void PlayStartSoundForZombieSlot()
        {
            if (Machine.SpecialGameIntroSound != null)
            {
                AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameIntroSound);
            }
        }

        protected IEnumerator ShowIntro()
        {
            if (intro != null)
            {
                AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.IntroSound);
                intro.Play("SPECIALGAME.Intro");
                while (intro.IsPlaying("SPECIALGAME.Intro"))
                    yield return null;
            }

            // Without an intro this runs at once and plays the root Animation's default clip.
            GetComponent<Animation>().Play();
            PlayBGM();
        }

        // 보너스 게임 가이드 닫기
        protected void OnClickGuidePopupClose()
        {
            if (guidePopup != null) StartCoroutine(CloseGuidePopup());
        }

        protected IEnumerator CloseGuidePopup()
        {
            // The cutting stage starts only after the close clip has finished playing.
            guidePopup.GetComponent<Animation>().Play("SPECIALGAME.Popup.Close");
            while (guidePopup.GetComponent<Animation>().isPlaying) yield return null;
            cutting.Run();
        }

        // 재접속 시 컷팅 진행 재개
        public void ReconnectGame()
        {
            Machine.ReelPlayer.Close();
            gameObject.SetActive(true);
            GetComponent<Animation>().Play("SPECIALGAME.Reconnect");
        }

        public void ReconnectGameForZombieSlot()
        {
            StartCoroutine(PlayReconnectIntro());
        }

        /// <summary>
        /// Expects intro to be assigned. Unlike ShowIntro, the music starts before the root clip
        /// plays.
        /// </summary>
        protected IEnumerator PlayReconnectIntro()
        {
            intro.Play("SPECIALGAME.ReconnectIntro");
            while (intro.IsPlaying("SPECIALGAME.ReconnectIntro")) yield return null;
            PlayBGM();
            GetComponent<Animation>().Play("SPECIALGAME.Reconnect1");
        }

        // 컷팅 정보 확인 후 마무리 연출 시작
        public void RunFinishStage()
        {
            finish.Run(cutting.CuttingResult);
        }

        // 보너스 게임 컷팅 결과 확인
        public IEnumerator OnCuttingResult(long rewardSpecialGameCutting)
        {
            // Pauses for two seconds before the cutting view is hidden and the finish stage opens
            // with cutting.CuttingResult.
            yield return new WaitForSeconds(2f);
            CommonTools.SetActive(cutting, false);
            RunFinishStage();
        }

        // 보너스 게임 결과 확인
        public IEnumerator OnResult(long rewardSpecialGame, int finishMultiple)
        {
            RewardSpecialGame = rewardSpecialGame;
            // Waits as many seconds as the finish target's OnFinish returns for this multiple,
            // then for the full length of the close clip, before the machine resumes in Playing
            // mode.
            yield return new WaitForSeconds(finish.GameOver(finishMultiple));
            GetComponent<Animation>().Play("SPECIALGAME.Close");
            yield return new WaitForSeconds(GetComponent<Animation>().GetClip("SPECIALGAME.Close").length);
            Machine.OnResult(SlotMachine.PlayMode.Playing);
        }
    }
}
