/*
 * Shows a line-win amount as sprite digits with thousands commas, centred by shifting a container.
 * ShowWin opens the popup, plays the show animation, fills the digit sprites right to left and
 * turns on the needed commas. Awake and HideWin both use Reset, which puts every digit back on the
 * default sprite, hides all digits and commas, and deactivates the object.
 */
using EVDALIX.Popup;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/Win Line")]
	public class SlotWinLine : PopupBase
	{
        /// <summary>
        /// Sprite given to every digit slot by Reset.
        /// </summary>
        protected const char mc_cDefaultCharacter = '0';

        [SerializeField]
        protected UIAtlas spriteAtlas;

        [SerializeField]
        protected UISprite[] digits;

        [SerializeField]
        protected UISprite[] commas;

        [SerializeField]
        protected GameObject container;

        protected Animator m_oAnim;

        protected override void Awake()
        {
            base.Awake();
            m_oAnim = GetComponent<Animator>();
            m_oAnim.StopPlayback();
            Reset();
        }

        /// <summary>
        /// Maps each character to its sprite name in the atlas; ShowWin looks up only '0' to '9'.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<char, string> characterSpriteNames =
            new System.Collections.Generic.Dictionary<char, string>
            {
                { '0', "0" },
                { '1', "1" },
                { '2', "2" },
                { '3', "3" },
                { '4', "4" },
                { '5', "5" },
                { '6', "6" },
                { '7', "7" },
                { '8', "8" },
                { '9', "9" },
                { '.', "Period" },
                { ',', "," }
            };

        /// <summary>
        /// Leaves every digit on the default sprite and hidden, every comma hidden, and the
        /// GameObject inactive until the next ShowWin.
        /// </summary>
        private void Reset()
        {
            int i = 0;
            if (digits != null)
            {
                for (i = 0; i < digits.Length; i++)
                {
                    digits[i].gameObject.SetActive(false);
                    digits[i].spriteName = characterSpriteNames[mc_cDefaultCharacter];
                }
            }

            if (commas != null)
            {
                for (i = 0; i < commas.Length; i++)
                {
                    commas[i].gameObject.SetActive(false);
                }
            }
            m_oAnim.StopPlayback();
            gameObject.SetActive(false);
        }

        public void ShowWin(long nPrize)
        {
            // Returns before opening when the digit array, comma array or container is unassigned.
            if (null == digits || (null == container) || (null == commas))
            {
                return;
            }

            Open();
            m_oAnim.Play("LINE.Win.Show");

            // Width of normal digit
            float fNormalCharacterWidth = digits[0].gameObject.transform.localScale.x * container.transform.localScale.x;
            // Width of comma
            float fCommaWidth = commas[0].gameObject.transform.localScale.x * container.transform.localScale.x;

            int i = 0;
            int iDigitCounter = 0;
            long prize = nPrize;

            // Show prize
            for (i = digits.Length - 1; i >= 0; i--)
            {
                if (null == digits[i])
                {
                    continue;
                }

                // The least significant digit goes in the last slot. For example, 12345 fills the
                // last five slots with 5, 4, 3, 2, 1 and hides the rest. A prize of 0 or less
                // shows no digit, and digits beyond the slot count are not shown.
                if (prize > 0)
                {
                    // Get reminder
                    int digit = (int) (prize % 10);

                    // Remove Reminder from price
                    prize = prize / 10;

                    // A digit from 0 to 9 always has a one-character string, so its key is in the
                    // map.
                    char key = digit.ToString()[0];
                    // Get sprite name base on dictionary
                    string strSpriteName = characterSpriteNames[key];

                    // Change default char sprite to prize char sprite 
                    digits[i].spriteName = strSpriteName;
                    digits[i].MakePixelPerfect();
                    digits[i].gameObject.SetActive(true);

                    iDigitCounter++;
                }
                else
                {
                    digits[i].gameObject.SetActive(false);
                }
            }

            // Count how many comma will show. 
            int iCommaCounter = 0;
            // Four to six digits take one comma and seven or more take two. For 12345 with digit
            // width w and comma width c, the full width is 4w + c, and the container moves right
            // by half of that.
            if (iDigitCounter > 3 && iDigitCounter <= 6)
            {
                iCommaCounter = 1;
            }
            else if (iDigitCounter > 6)
            {
                iCommaCounter = 2;
            }

            // Calculate the width of all full score(that means all element will be visible) 
            float fFullWidth = (fNormalCharacterWidth * (iDigitCounter-1)) + (iCommaCounter * fCommaWidth); 
            // Determine the central axis of the score
            float posXcentral = fFullWidth/2f; 

            // Move the object so that the score will be right in the middle
            container.transform.localPosition = new Vector3(posXcentral, 0, 0);

            // Show comma (if need)
            if (iCommaCounter > 0 && commas != null)
            {
                // Switches on iCommaCounter commas, starting from the last array entry and moving
                // backwards.
                for (i = commas.Length - 1; i >= 0; i--)
                {
                    if (iCommaCounter > 0)
                    {
                        commas[i].gameObject.SetActive(true);
                        iCommaCounter--;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        public void HideWin()
        {
            Reset();
        }
	}
}
