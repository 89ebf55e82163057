/*
 * Reskins the slot UI's buttons and backgrounds for base or free-spin play. SetUIPreference sets
 * the machine status, then copies four sprite names from the matching array onto the normal,
 * hover, pressed and disabled states of the spin, auto-spin and max-bet buttons. The bet, win and
 * total-bet backgrounds take single names. The base and bonus branches do the same work with
 * different fields, so a new element needs adding to both.
 */
using UnityEngine;
using Genesis;

namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I001/UI")]
    public class MMSlotUI : SlotUI
    {
        /// <summary>
        /// Base spin button names, in the order normal, hover, pressed, disabled; index 3 is also
        /// put on the button's UISprite at once.
        /// </summary>
        [SerializeField]
        protected string[] strBaseUISpinSpriteNames;
        /// <summary>
        /// Bonus counterpart of the spin names, in the same order.
        /// </summary>
        [SerializeField]
        protected string[] strBonusUISpinSpriteNames;
        /// <summary>
        /// Auto-spin names, in the same order as the spin arrays; SetUIPreference reads all four
        /// entries whenever the auto-spin button is present.
        /// </summary>
        [SerializeField]
        protected string[] strBaseUIAutoSpinSpriteNames;
        [SerializeField]
        protected string[] strBonusUIAutoSpinSpriteNames;
        /// <summary>
        /// Max-bet names, in the same order; index 0 also becomes the total-bet background sprite.
        /// </summary>
        [SerializeField]
        protected string[] strBaseUIMaxBetSpriteNames;
        [SerializeField]
        protected string[] strBonusUIMaxBetSpriteNames;
        /// <summary>
        /// Background sprites that take a single name each, for bet, win and total bet.
        /// </summary>
        [SerializeField]
        protected UISprite spBetBg;
        [SerializeField]
        protected string strBaseUIBetSpriteName;
        [SerializeField]
        protected string strBonusUIBetSpriteName;
        [SerializeField]
        protected UISprite spWinBg;
        [SerializeField]
        protected string strBaseUIWinSpriteName;
        [SerializeField]
        protected string strBonusUIWinSpriteName;
        [SerializeField]
        protected UISprite spTotalBetBg;

        /// <summary>
        /// True picks the bonus arrays and the eBonus status, false the base arrays and eBase.
        /// MMSlotMachine calls it from its free-spin and base-game ready hooks.
        /// </summary>
        public void SetUIPreference(bool bIsFreeSpin)
        {
            if (!bIsFreeSpin)
            {
                M_MachineStatus = E_MachineStatus.eBase;

                // The spin button is skipped unless its array holds at least four names, since
                // indices 0 to 3 are read.
                if (null != imBtnSpin && null != strBaseUISpinSpriteNames && strBaseUISpinSpriteNames.Length >= 4)
                {
                    UISprite spSpin = imBtnSpin.GetComponent<UISprite>();
                    if (null != spSpin)
                    {
                        // The visible sprite takes index 3, the disabled name, at once, while the
                        // button's four states keep the names for its later state changes.
                        spSpin.spriteName = strBaseUISpinSpriteNames[3];
                    }
                    imBtnSpin.normalSprite = strBaseUISpinSpriteNames[0];
                    imBtnSpin.hoverSprite = strBaseUISpinSpriteNames[1];
                    imBtnSpin.pressedSprite = strBaseUISpinSpriteNames[2];
                    imBtnSpin.disabledSprite = strBaseUISpinSpriteNames[3];
                }
                
                // Once the auto-spin or max-bet button is present, indices 0 to 3 of its array are
                // read.
                if(null != imBtnAutoSpin)
                {
                    UISprite spAutoSpin = imBtnAutoSpin.GetComponent<UISprite>();
                    if (null != spAutoSpin)
                    {
                        spAutoSpin.spriteName = strBaseUIAutoSpinSpriteNames[3];
                    }

                    imBtnAutoSpin.normalSprite = strBaseUIAutoSpinSpriteNames[0];
                    imBtnAutoSpin.hoverSprite = strBaseUIAutoSpinSpriteNames[1];
                    imBtnAutoSpin.pressedSprite = strBaseUIAutoSpinSpriteNames[2];
                    imBtnAutoSpin.disabledSprite = strBaseUIAutoSpinSpriteNames[3];
                }
                
                if(null != imBtnMaxBet)
                {
                    UISprite spMaxBet = imBtnMaxBet.GetComponent<UISprite>();
                    if (null != spMaxBet)
                    {
                        spMaxBet.spriteName = strBaseUIMaxBetSpriteNames[3];
                    }
                    imBtnMaxBet.normalSprite = strBaseUIMaxBetSpriteNames[0];
                    imBtnMaxBet.hoverSprite = strBaseUIMaxBetSpriteNames[1];
                    imBtnMaxBet.pressedSprite = strBaseUIMaxBetSpriteNames[2];
                    imBtnMaxBet.disabledSprite = strBaseUIMaxBetSpriteNames[3];
                }
                if (null != spBetBg)
                {
                    spBetBg.spriteName = strBaseUIBetSpriteName;
                }
                if (null != spWinBg)
                {
                    spWinBg.spriteName = strBaseUIWinSpriteName;
                }
                // The total-bet background takes max-bet name index 0 in both branches.
                if (null != spTotalBetBg)
                {
                    spTotalBetBg.spriteName = strBaseUIMaxBetSpriteNames[0];
                }
            }
            else
            {
                // Same steps as the base branch, using the bonus arrays and names.
                M_MachineStatus = E_MachineStatus.eBonus;

                if (null != imBtnSpin && null != strBonusUISpinSpriteNames && strBonusUISpinSpriteNames.Length >= 4)
                {
                    UISprite spSpin = imBtnSpin.GetComponent<UISprite>();
                    if (null != spSpin)
                    {
                        spSpin.spriteName = strBonusUISpinSpriteNames[3];
                    }

                    imBtnSpin.normalSprite = strBonusUISpinSpriteNames[0];
                    imBtnSpin.hoverSprite = strBonusUISpinSpriteNames[1];
                    imBtnSpin.pressedSprite = strBonusUISpinSpriteNames[2];
                    imBtnSpin.disabledSprite = strBonusUISpinSpriteNames[3];
                }
                if (null != imBtnAutoSpin)
                {
                    UISprite spAutoSpin = imBtnAutoSpin.GetComponent<UISprite>();
                    if (null != spAutoSpin)
                    {
                        spAutoSpin.spriteName = strBonusUIAutoSpinSpriteNames[3];
                    }
                    imBtnAutoSpin.normalSprite = strBonusUIAutoSpinSpriteNames[0];
                    imBtnAutoSpin.hoverSprite = strBonusUIAutoSpinSpriteNames[1];
                    imBtnAutoSpin.pressedSprite = strBonusUIAutoSpinSpriteNames[2];
                    imBtnAutoSpin.disabledSprite = strBonusUIAutoSpinSpriteNames[3];
                }
                if (null != imBtnMaxBet)
                {
                    UISprite spMaxBet = imBtnMaxBet.GetComponent<UISprite>();
                    if (null != spMaxBet)
                    {
                        spMaxBet.spriteName = strBonusUIMaxBetSpriteNames[3];
                    }
                    imBtnMaxBet.normalSprite = strBonusUIMaxBetSpriteNames[0];
                    imBtnMaxBet.hoverSprite = strBonusUIMaxBetSpriteNames[1];
                    imBtnMaxBet.pressedSprite = strBonusUIMaxBetSpriteNames[2];
                    imBtnMaxBet.disabledSprite = strBonusUIMaxBetSpriteNames[3];
                }
                if (null != spBetBg)
                {
                    spBetBg.spriteName = strBonusUIBetSpriteName;
                }
                if (null != spWinBg)
                {
                    spWinBg.spriteName = strBonusUIWinSpriteName;
                }
                if (null != spTotalBetBg)
                {
                    spTotalBetBg.spriteName = strBonusUIMaxBetSpriteNames[0];
                }
            }
        }
    }
}
