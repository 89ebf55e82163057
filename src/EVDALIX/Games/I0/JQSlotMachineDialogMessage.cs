/*
 * Fills the free-spin dialog's label from a localization key, and ends its transition after a
 * fixed wait.
 */
using UnityEngine;
using EVDALIX.Games.I0;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/Dialog Message")]
    public class JQSlotMachineDialogMessage : SlotDialogMessage
    {                                                                                                              
        #region Serialized variables

        [SerializeField] UILabel MessageLabel;
        [SerializeField]
        public float TransitionAnimateTime = 2.0f;

        #endregion
        
        #region Public variables

        public string ShowingMessageLocalizationKey = string.Empty;

        #endregion
        
        // Set the message label.
        protected override void SetFreeSpinNotifyLabels()
        {
            // An empty key leaves the label's current text untouched.
            if (MessageLabel != null && !ShowingMessageLocalizationKey.Equals(string.Empty))
            {
                MessageLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(ShowingMessageLocalizationKey);
            }
        }
        
        protected override System.Collections.IEnumerator OnTransitionAnimateStart()
        {
            // The transition has no animation of its own. It reports completion with a null
            // argument once TransitionAnimateTime has passed, which defaults to 2 seconds.
            yield return new WaitForSeconds(TransitionAnimateTime);
            OnAnimationFinished(null);
        }
    }
}
