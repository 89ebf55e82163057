/*
 * Shows a scatter result panel holding a free-spin count. PlayResult activates the panel, writes
 * the count and plays the scatter intro sound taken from the current SlotMachine. It then runs an
 * open clip followed by a close clip. PlayTicker only activates the panel and updates the count.
 * Space or the close button stops the running clip, which ends PlayResult's wait and moves it on
 * to the close clip. Reset clears the text, re-enables the button and hides the panel.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace EVDALIX.Games.C0
{
    [AddComponentMenu("EVDALIX/SLOTS/C0/C000/Result Scatter")]
    public class SlotResultScatter : UIBaseWidget
    {
        // SCATTER
        [SerializeField] protected UISpriteText spriteText;

        [SerializeField] protected UIButton startButton;

        [SerializeField] protected Animation showingFx;

        // Use this for initialization
        protected override void Awake()
        {
            base.Awake();

            if (spriteText == null)
                Error(MethodInfo.GetCurrentMethod().Name + " > [Sprite Text] must not be empty");
        }

        /// <summary>
        /// Holds the last value UpdateCount wrote to the text, which is set by both PlayResult and
        /// PlayTicker.
        /// </summary>
        public int LastCount { get; set; }

        protected SlotMachine Machine
        { get { return UIBaseLayout<GameMain>.Instance as SlotMachine; } }

        public void Reset()
        {
            spriteText.Reset();

            if (startButton != null) startButton.isEnabled = true;
            CommonTools.SetActive(gameObject, false);
        }

        protected void UpdateCount(int freeSpinCount)
        {
            LastCount = freeSpinCount;
            spriteText.Text = freeSpinCount.ToString();
        }

        public IEnumerator PlayResult(int freeSpinCount)
        {
            // A negative count skips the whole sequence, so the panel is left as it was and no
            // sound plays.
            if (freeSpinCount >= 0)
            {
                CommonTools.SetActive(gameObject, true);

                UpdateCount(freeSpinCount);

                AudioSource source = SoundSystem.Instance.PlaySoundEFX(Machine.ScatterFreeSpinIntroSound);

                if (showingFx != null)
                {
                    showingFx.Play("RESULT.Scatter.Open");
                    while (showingFx.isPlaying) yield return null;

                    // Reset is scheduled by name with Invoke after the close clip's length, so the
                    // panel hides only once the close clip has had time to run.
                    showingFx.Play("RESULT.Scatter.Close");
                    Invoke("Reset", showingFx.GetClip("RESULT.Scatter.Close").length);
                }
            }
        }

        // FREE SPIN의 마지막 숫자(횟수)를 갱신하는 부분에서 사용
        public void PlayTicker(int freeSpinCount)
        {
            // Negative counts are clamped, so for example -3 is displayed as 0.
            if (freeSpinCount < 0) freeSpinCount = 0;

            CommonTools.SetActive(gameObject, true);
            UpdateCount(freeSpinCount);
        }

        // 버튼에서 사용
        protected void OnClickClose(GameObject button)
        {
            // The button stays disabled until Reset enables it again, which blocks repeated clicks
            // while the clips finish.
            if (startButton != null) startButton.isEnabled = false;

            if (showingFx != null)
                showingFx.Stop();
        }

        protected void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
                OnClickClose(null);
        }
    }
}
