/*
 * Tracks the bonus-game combo streak. Each Show call adds one hit and shows the count with a
 * small, middle or big animation and sound, chosen by the SlotLogic cutlines; past the middle
 * cutline it also opens the big frame. Cancel ends a streak: it turns the count into a multiplier
 * through UpdateMultiple, which adds it to the bonus game's Multiple, then reports the count to
 * the server, zeroes CurrentCombo and closes the big frame by coroutine. Reset zeroes the count
 * and hides every widget at once, with no animation and no server traffic.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.ELTATEC;
using SlotMachineB0 = EVDALIX.ELTATEC.SlotMachineB0;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
    /// <summary>
    /// B000 BonusGame Combo
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Combo")]
    public class SlotBonusGameCombo : UIBaseWidget
    {
        // COMBO TYPE
        protected enum Combo
        {
            /// <summary>
            /// The values 0, 1 and 2 index Machine.ComboSound in Show, so that array needs at least
            /// three entries in this order.
            /// </summary>
            Small,
            Middle,
            Big
        };

        /// <summary>
        /// 큰 프레임
        /// </summary>
        [SerializeField]
        protected GameObject bigFrame;

        /// <summary>
        /// 콤보 끊김 애니메이션
        /// </summary>
        [SerializeField]
        protected Animation comboBreak;

        /// <summary>
        /// 갯수 컨테이너 오브젝트
        /// </summary>
        [SerializeField]
        protected GameObject countContainer;

        /// <summary>
        /// 갯수
        /// </summary>
        [SerializeField]
        protected UISpriteText count;

        /// <summary>
        /// 곱셈 컨테이너 오브젝트
        /// </summary>
        [SerializeField]
        protected GameObject multipleContainer;

        /// <summary>
        /// 곱셈수
        /// </summary>
        [SerializeField]
        protected UILabel multipleLabel;

        /// <summary>
        /// SlotMachine
        /// </summary>
        protected SlotMachine Machine { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }

        /// <summary>
        /// Server
        /// </summary>
        protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }

        /// <summary>
        /// BonusGame ComboCount
        /// </summary>
        public int CurrentCombo { get; set; }

        #region Functions
        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            CurrentCombo = 0;

            // Unlike Cancel, Reset leaves Machine.BonusGame.Multiple untouched and sends nothing
            // to the server.
            count.Text = CurrentCombo.ToString();
            bigFrame.SetActive(false);
            countContainer.SetActive(false);
            multipleContainer.SetActive(false);
        }

        /// <summary>
        /// 콤보 보여줌
        /// </summary>
        public void Show(Vector3 pos)
        {
            CurrentCombo++;

            CommonTools.SetActive(countContainer, true);
            count.Text = CurrentCombo.ToString();
            Animation menuAmi = countContainer.GetComponent<Animation>();
            // Stopping first restarts the clip when hits come faster than the animation finishes.
            menuAmi.Stop();

            // Cutlines are inclusive upper bounds. With a small cutline of 5 and a middle of 10,
            // hits 1–5 use TotalCombo1, hits 6–10 use TotalCombo2, and hit 11 onward uses
            // TotalCombo3.
            if (CurrentCombo <= UIBaseLayout<SlotLogic>.Instance.ComboSmallCutline)
            {
                menuAmi.Play("BONUSGAME.TotalCombo1");
                AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.ComboSound[(int)Combo.Small]);
            }
            else if (CurrentCombo <= UIBaseLayout<SlotLogic>.Instance.ComboMiddleCutline)
            {
                menuAmi.Play("BONUSGAME.TotalCombo2");
                AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.ComboSound[(int)Combo.Middle]);
            }
            else
            {
                menuAmi.Play("BONUSGAME.TotalCombo3");
                AudioSource player = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.ComboSound[(int)Combo.Big]);
                // Once opened, the big frame stays up for the rest of the streak; only Cancel or
                // Reset hides it.
                if (!bigFrame.activeInHierarchy)
                {
                    bigFrame.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 콤보 취소 : 곱셈 갱신 후 콤보 초기화
        /// </summary>
        public void Cancel(bool trap)
        {
            // A zero combo sends nothing and changes no multiplier, but the trap animation and the
            // frame close below still run.
            if (CurrentCombo >= 1)
            {
                                
                // This must run before CurrentCombo is zeroed, because the multiplier is looked up
                // from the streak length.
                UpdateMultiple(UIBaseLayout<SlotLogic>.Instance.GetBonusGameMultiple(CurrentCombo));

                // 콤보 끊김 서버 전송
                Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineB0, SlotMachineB0.TAGID._BonusGameComboBreak_Tag, (long)CurrentCombo);
                
                CurrentCombo = 0;
                count.Text = CurrentCombo.ToString();
                CommonTools.SetActive(countContainer, false);
            }

            // A trap cut plays the break animation even when there was no streak to end.
            if (trap)
            {
                comboBreak.Stop();
                comboBreak.Play();
            }
            if (bigFrame.activeInHierarchy)
            {
                // Closing runs as a coroutine so the close animation can finish before the frame
                // is hidden.
                StartCoroutine(BigFrameClose());
            }
        }

        /// <summary>
        /// 곱셈 갱신
        /// </summary>
        public void UpdateMultiple(int comboMultiple, bool bLast = false)
        {
            // bLast hides the counter, so only the multiplier stays on screen.
            if (bLast)
            {
                countContainer.SetActive(false);
            }
            // Zero or negative values leave Multiple and the label alone; a value of 3 adds 3 and
            // shows "X3".
            if (comboMultiple > 0)
            {
                // 곱셈
                Machine.BonusGame.Multiple += comboMultiple;

                multipleLabel.text = string.Format("X{0}", comboMultiple);
                StartCoroutine(RunComboAni(multipleContainer));
            }
        }

        /// <summary>
        /// 곱셈 에니메이션 재생
        /// </summary>
        protected IEnumerator RunComboAni(GameObject target)
        {
            target.SetActive(true);
            Animation menuAmi = target.GetComponent<Animation>();
            menuAmi.Play();
            // Polls once per frame and hides the target as soon as its default clip stops.
            while (menuAmi.isPlaying)
            {
                yield return null;
            }
            target.SetActive(false);
        }

        /// <summary>
        /// 큰 프레임 닫기
        /// </summary>
        public IEnumerator BigFrameClose()
        {
            // This is an iterator, so a caller must pass it to StartCoroutine; calling it directly
            // runs none of its body.
            if (bigFrame.activeInHierarchy)
            {
                Animation closeAni = bigFrame.GetComponent<Animation>();
                closeAni.Stop();
                closeAni.Play("BONUSGAME.Combo.Big.FrameClose");
                // Waits on the named clip only, then deactivates the frame.
                while (closeAni.IsPlaying("BONUSGAME.Combo.Big.FrameClose"))
                {
                    yield return null;
                }
                bigFrame.SetActive(false);
            }
        }
        #endregion
    }
}
