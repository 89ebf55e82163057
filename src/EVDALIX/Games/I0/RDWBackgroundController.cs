/*
 * Switches the background and reel-frame sprites between base-game and bonus-game artwork, and
 * shows short localized messages in place of the top logo. Assigning the private status property
 * is the one path that repaints the sprites, and Start, SetBaseGame and SetBounsGame all go
 * through it. The top label and the logo sprite work as a pair: showing a message fades the logo
 * out and the label in, and HideMassage reverses that.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class RDWBackgroundController : MonoBehaviour
    {
        [SerializeField]
        private UISprite spBackground;
        [SerializeField]
        private string strBaseGameBackgroundName;
        [SerializeField]
        private string strBonusGameBackgroundName;
        [SerializeField]
        private UISprite spReelBackground;
        [SerializeField]
        private string strBaseGameReelBackgroundName;
        [SerializeField]
        private string strBonusGameReelBackgroundName;
        [SerializeField]
        private GameObject objReelBackground;

        [SerializeField]
        private UISprite spLogoTop;
        [SerializeField]
        private UILabel labelTopMessage;

        private enum status
        {
            eBase,
            eBonus,
        }
        private status eStatus;


        /// <summary>
        /// Every assignment calls SetBackground, even one that repeats the value already held, so
        /// reassigning the same status repaints the sprites again.
        /// </summary>
        private status M_Status
        {
            get
            {
                return eStatus;
            }
            set
            {
                eStatus = value;
                SetBackground();
            }
        }
        /// <summary>
        /// Until Start runs, eStatus holds the enum default eBase but no sprite has been set, so
        /// this assignment applies the base artwork once at startup.
        /// </summary>
        private void Start()
        {
            M_Status = status.eBase;
        }

        public void SetReelFrameActive(bool isActive)
        {
            objReelBackground.SetActive(isActive);
        }     

        public void ShowFiveOfkindMessage()
        {          
            SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.FiveOfKind"));
        }
        public void ShowBonusMessage()
        {
            // The localized text gets an exclamation mark appended, as in the retrigger message
            // below; the five-of-a-kind text is shown exactly as returned.
            SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Bonus") + "!");
        }
        public void ShowRetriggerMessage()
        {
            SetTopMessage(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I0.UI.Retrigger") + "!");
        }
        /// <summary>
        /// When the label is unassigned nothing changes, not even the logo; otherwise the logo
        /// returns to full opacity and the label is emptied and hidden.
        /// </summary>
        public void HideMassage()
        {
            if (labelTopMessage != null)
            {
                if (spLogoTop != null)
                {
                    spLogoTop.alpha = 1f;
                }
                labelTopMessage.alpha = 0f;
                labelTopMessage.text = string.Empty;
            }                              
        }
        private void SetTopMessage(string massage)
        {
            if (labelTopMessage != null)
            {
                // Text identical to what is already shown is skipped, so repeating a message
                // leaves both alpha values as they are.
                if (!labelTopMessage.text.Equals(massage))
                {
                    if (spLogoTop != null)
                    {
                        spLogoTop.alpha = 0f;
                    }
                    labelTopMessage.text = massage;
                    labelTopMessage.alpha = 1f;
                }
            }
        }
        public void SetBaseGame()
        {           
            M_Status = status.eBase;
        }
        public void SetBounsGame()
        {           
            M_Status = status.eBonus;
        }
        /// <summary>
        /// Each sprite is changed only if it is assigned, so one can be left unset without
        /// affecting the other.
        /// </summary>
        private void SetBackground()
        {
            switch (M_Status)
            {
                case status.eBase:
                    {
                        if (spBackground != null)
                        {
                            spBackground.spriteName = strBaseGameBackgroundName;
                        }
                        if (spReelBackground != null)
                        {
                            spReelBackground.spriteName = strBaseGameReelBackgroundName;
                        }
                    }
                    break;
                case status.eBonus:
                    {
                        if (spBackground != null)
                        {
                            spBackground.spriteName = strBonusGameBackgroundName;
                        }
                        if (spReelBackground != null)
                        {
                            spReelBackground.spriteName = strBonusGameReelBackgroundName;
                        }
                    }
                    break;
                default:
                    break;
            }


        }
    }
}
