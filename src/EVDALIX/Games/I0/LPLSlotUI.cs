/*
 * Sets the auto-spin button's enabled state and picks its icon for respins, free spins and running
 * auto-spins.
 */
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.Games.I0
{
    /// <summary>
    /// Slot UI.
    /// </summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I005/UI")]
    public class LPLSlotUI : SlotUI
    {
        /// <summary>
        /// The enabled state is set first. If there is no icon sprite, nothing else runs. During a
        /// respin, or when the auto-spin counter is hidden, the icon follows isEnable. When the
        /// counter is showing outside a respin, the button is switched back on whatever isEnable
        /// says, and it shows the stop icon.
        /// </summary>
        public void ToggleAutoButtonDuringRespin(bool isEnable, bool isRespin)
        {
            CommonTools.SetButtonEnable(imBtnAutoSpin, isEnable);

            if (spBtnAutoIcon == null) return;

            if (isRespin)
            {
                ChangeAutoButtonSpriteName(isEnable);
            }
            else if (labelAutoSpinCounter.gameObject.activeSelf)
            {
                imBtnAutoSpin.isEnabled = true;
                spBtnAutoIcon.spriteName = "UI_AutospinStopBoxIcon_Idle";
            }
            else
            {
                ChangeAutoButtonSpriteName(isEnable);
            }     
        }

        /// <summary>
        /// When enabled, shows the idle icon; otherwise it shows the disabled icon.
        /// </summary>
        private void ChangeAutoButtonSpriteName(bool isEnable)
        {
            if (isEnable)
            {
                // normal spin
                spBtnAutoIcon.spriteName ="UI_AutoplayIcon_Idle";
            }
            else
            {
                // free spin
                spBtnAutoIcon.spriteName = "UI_AutospinAdvIconGameScreen_Disabled";
            }
        }
    }
}
