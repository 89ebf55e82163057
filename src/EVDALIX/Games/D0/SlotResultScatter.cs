/*
 * Shows the free-spin result panel over the slot game. The panel turns itself on, writes the spin
 * count into a label or, when no label is assigned, into a sprite text, and plays an intro sound.
 * PlayResult is a coroutine that waits for the open animation to finish, then plays the end sound
 * and the close animation and waits out the close clip's length. PlayTicker only shows the panel
 * and updates the count. Reset sets the count to zero, re-enables the start button and hides the
 * panel.
 */
using System.Collections;
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.D0
{
    /// <summary>
    /// 檔案：SlotResultScatter.cs
    /// 功能：slot 免費旋轉結算畫面 (遊戲中)
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/D0/D000/Result Scatter")]
    public class SlotResultScatter : UIBaseWidget
    {
        [SerializeField]
        protected UISpriteText spriteText;

        [SerializeField]
        protected UILabel countLabel;

        [SerializeField]
        protected UIButton startButton;

        [SerializeField]
        protected Animation showingFx;

        protected override void Awake()
        {
            base.Awake();
            // Only the case where both are missing is reported; when both are set, the label wins
            // in Reset and UpdateCount.
            if (spriteText == null && countLabel == null)
            {
                Error(
                    System.Reflection.MethodInfo.GetCurrentMethod().Name +
                    " > [Sprite Text] must not be empty");
            }
        }

        // 紀錄最後次數
        public int LastCount { get; set; }

        /// <summary>
        /// 目前 Slot Machine
        /// </summary>

        #region Logic Function

        //
        //  Logic Function
        //

        protected SlotMachine Machine
        {
            // The `as` cast gives null when the current layout instance is not a SlotMachine.
            get { return (UIBaseLayout<GameMain>.Instance as SlotMachine); }
        }

        public void Reset()
        {
            if (countLabel != null)
            {
                countLabel.text = "0";
            }
            else
            {
                // This branch relies on Awake's check, so spriteText is expected to be set when
                // there is no label.
                spriteText.Reset();
            }

            CommonTools.SetButtonEnable(startButton, true);
            CommonTools.SetActive(gameObject, false);
        }

        protected void UpdateCount(int freeSpinCount)
        {
            LastCount = freeSpinCount;
            if (countLabel != null)
            {
                countLabel.text = freeSpinCount.ToString();
            }
            else
            {
                spriteText.Text = freeSpinCount.ToString();
            }
        }

        #endregion

        #region Public API

        //
        //  Public API
        //

        public IEnumerator PlayResult(int freeSpinCount)
        {
            // Negative counts are clamped, so -3 shows "0" and LastCount becomes 0.
            if (freeSpinCount < 0)
            {
                freeSpinCount = 0;
            }

            CommonTools.SetActive(gameObject, true);
            UpdateCount(freeSpinCount);
            var source =
                SoundSystem.Instance.PlaySoundEFX(
                    Machine.ScatterFreeSpinIntroSound);

            // 等待動畫播放完畢
            if (showingFx != null)
            {
                var ok = showingFx.Play("RESULT.Scatter.Open");
                // The do-while yields one frame before it checks isPlaying the first time.
                do
                {
                    yield return null;
                } while (showingFx.isPlaying);

                var sourceEnd =
                    SoundSystem.Instance.PlaySoundEFX(
                        Machine.ScatterFreeSpinIntroEndSound);
                ok = showingFx.Play("RESULT.Scatter.Close");
                yield return new WaitForSeconds(showingFx.GetClip("RESULT.Scatter.Close").length);
            }
        }

        public void PlayTicker(int freeSpinCount)
        {
            if (freeSpinCount < 0)
            {
                freeSpinCount = 0;
            }

            CommonTools.SetActive(gameObject, true);
            UpdateCount(freeSpinCount);
        }

        #endregion


        #region EVENT

        //
        //  System EVENT
        //      

        protected void OnClickClose(GameObject button)
        {
            CommonTools.SetButtonEnable(startButton, false);
            if (showingFx != null)
            {
                // Stopping clears isPlaying, so a running PlayResult leaves its wait loop on the
                // next frame and goes on to the close step.
                showingFx.Stop();
            }
        }

        protected void Update()
        {
            if (Input.GetKeyUp(KeyCode.Space))
            {
                // The handler never reads its argument, so null is passed for the Space key.
                OnClickClose(null);
            }
        }

        #endregion
    }
}
