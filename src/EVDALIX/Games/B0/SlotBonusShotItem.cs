/*
 * Drives one pickable tile of a bonus-shot pick game. The tile is a clickable button, which can
 * also be triggered by shortcut keys, and once picked it hides itself and reveals one of three
 * result panels for a money, multiplier or free-spin reward. Reset restores the unpicked state and
 * Select marks the tile as chosen. ShowResult then dispatches on the item type to a panel update,
 * which formats the reward and returns how many seconds the caller should wait for the reveal
 * animation.
 */
using UnityEngine;
using System;
using System.Reflection;
using EVDALIX.Tools;
using EVDALIX.UI;

using MachineType = EVDALIX.ELTATEC.SlotMachineB0.SlotMachineB0_BonusItem.BonusItemTypeEnum;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusShot Item")]
    public class SlotBonusShotItem : UIBaseWidget
    {
        [SerializeField] protected UIButton clickButton;

        [SerializeField] protected GameObject selectContainer;
        [SerializeField] protected GameObject moneyContainer;
        [SerializeField] protected UILabel moneyLabel;
        [SerializeField] protected GameObject multipleContainer;
        [SerializeField] protected UISpriteText multipleSpriteText;
        [SerializeField] protected GameObject freeSpinContainer;
        [SerializeField] protected UILabel freeSpinLabel;

        [SerializeField] protected KeyCode[] shortCut;

        /// <summary>
        /// Each required inspector reference is checked on its own, so several missing ones can be
        /// reported in one pass, each message prefixed with the method name.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (clickButton == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Click Button] must not be empty"); }

            if (selectContainer == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Select Container] must not be empty"); }
            if (moneyContainer == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Money Container] must not be empty"); }
            if (multipleContainer == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Container] must not be empty"); }
            if (freeSpinContainer == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Free Spin Container] must not be empty"); }

            if (moneyLabel == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Money Sprite Text] must not be empty"); }
            if (multipleSpriteText == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Multiple Sprite Text] must not be empty"); }
            if (freeSpinLabel == null) { Error(MethodBase.GetCurrentMethod().Name + " > [Free Spin Label] must not be empty"); }
        }

        /// <summary>
        /// Looks up the active game layout as a SlotMachine; the as cast yields null when the
        /// current GameMain instance is of another type.
        /// </summary>
        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        /// <summary>
        /// 리셋
        /// </summary>
        public void Reset()
        {
            multipleSpriteText.Reset();

            // Returns the tile to its unpicked state: the button is visible and clickable, and the
            // selection marker and every reveal panel are hidden.
            clickButton.gameObject.SetActive(true);
            clickButton.isEnabled = true;

            selectContainer.SetActive(false);
            moneyContainer.SetActive(false);
            multipleContainer.SetActive(false);
            freeSpinContainer.SetActive(false);
        }

        /// <summary>
        /// True only on the frame a configured key is released, so polling once per frame gives one
        /// trigger per press; a null or empty array yields false.
        /// </summary>
        public bool ShortCut
        {
            get
            {
                if (shortCut != null)
                {
                    foreach (KeyCode key in shortCut)
                    {
                        if (Input.GetKeyUp(key))
                        {
                            return true;
                        }
                    }
                }

                return false;
            }
        }

        public UIButton Button
        {
            get { return clickButton; }
        }

        public bool EnableButton
        {
            get { return clickButton.isEnabled; }
            set { clickButton.isEnabled = value; }
        }

        public bool IsYourButton(UIButton button)
        {
            return (clickButton == button);
        }

        public void ShowButton(bool show)
        {
            clickButton.gameObject.SetActive(show);
        }

        /// <summary>
        /// Marks this tile as picked without revealing a result; ShowResult later fills in the
        /// matching panel.
        /// </summary>
        public void Select()
        {
            ShowButton(false);
            selectContainer.SetActive(true);
        }

        /// <summary>
        /// Returns the reveal duration from the matching update method; any other item type shows
        /// nothing and returns 0.
        /// </summary>
        public float ShowResult(ELTATEC.SlotMachineB0.SlotMachineB0_BonusItem item)
        {
            switch (item.Type)
            {
                case MachineType.MONEY: return UpdateRewardMoney(item.Reward);
                case MachineType.MULTIPLY: return UpdateRewardMultiple(item.Reward);
                case MachineType.FREE: return UpdateRewardFreeSpin(item.Reward);
            }

            return 0;
        }

        public float UpdateRewardMoney(long reward)
        {
            ShowButton(false);

            moneyContainer.SetActive(true);

            // Reward is a percentage of the total bet, multiplied as a float and truncated to
            // long: a reward of 150 on a total bet of 1000 gives 1000 * 1.5 = 1500.
            moneyLabel.text = CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * ((float)reward / 100f)), MoneyCurrency.None, MoneyType.Normal, true, false, true, true);

            // The wait time is the length of the panel's default animation clip, or 2 seconds when
            // the panel has no Animation component or no clip.
            return moneyContainer.GetComponent<Animation>() != null && moneyContainer.GetComponent<Animation>().clip != null ? moneyContainer.GetComponent<Animation>().clip.length : 2f;
        }

        public float UpdateRewardMultiple(long reward)
        {
            ShowButton(false);

            multipleContainer.SetActive(true);

            // Reward is stored in hundredths, so 250 displays as "x2.5" and 200 as "x2".
            multipleSpriteText.Text = "x" + ((float)reward / 100f);

            return multipleContainer.GetComponent<Animation>() != null && multipleContainer.GetComponent<Animation>().clip != null ? multipleContainer.GetComponent<Animation>().clip.length : 2f;
        }

        public float UpdateRewardFreeSpin(long reward)
        {
            ShowButton(false);

            freeSpinContainer.SetActive(true);

            // The free-spin reward is shown as a raw count, without the percentage scaling used
            // for money and multiplier.
            freeSpinLabel.text = reward.ToString();

            return freeSpinContainer.GetComponent<Animation>() != null && freeSpinContainer.GetComponent<Animation>().clip != null ? freeSpinContainer.GetComponent<Animation>().clip.length : 2f;
        }
    }
}
