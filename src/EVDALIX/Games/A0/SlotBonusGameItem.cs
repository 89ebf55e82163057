/*
 * One pickable tile of the bonus game. It has a closed face that carries the button, an open face,
 * a selection highlight, and win or lose result objects whose animation length is reported back.
 * Reset returns the tile to closed and clickable, and Select or any ShowResult path flips it open
 * through the Open coroutine. ShowResult dispatches on the item type to one of three reward
 * displays, and each display returns how many seconds the caller should wait before moving on.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using KLP = EVDALIX.ELTATEC;
using Tools = EVDALIX.Tools;
using UI = EVDALIX.UI;

namespace EVDALIX.Games.A0
{
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/BonusGame Item")]
    public class SlotBonusGameItem : UI.UIBaseWidget
    {
        [SerializeField]
        protected GameObject itemClose;

        [SerializeField]
        protected GameObject itemOpen;

        [SerializeField]
        protected GameObject itemSelect;

        [SerializeField]
        protected GameObject resultWin;

        [SerializeField]
        protected GameObject resultLose;

        [SerializeField]
        protected UILabel[] rewardLabel;

        [SerializeField]
        protected KeyCode[] shortCut;

        protected UIButton itemButton;

        protected override void Awake()
        {
            base.Awake();

            // The button is taken from the closed face. If itemClose is unassigned, itemButton
            // stays null and EnableButton reports false.
            if (itemClose != null)
                itemButton = itemClose.GetComponent<UIButton>();
        }

        protected SlotLogic Logic
        { get { return SlotLogic.Instance; } }

        protected SlotMachine Machine
        { get { return GameMain.Instance as SlotMachine; } }

        protected SlotGRC Server
        { get { return SlotGRC.Instance; } }

        /// <summary>
        /// Restores the state shown before a pick: every result and highlight object is hidden, the
        /// closed face is shown and its button is enabled again.
        /// </summary>
        public void Reset()
        {
            Tools.CommonTools.SetActive(resultWin, false);
            Tools.CommonTools.SetActive(resultLose, false);
            Tools.CommonTools.SetActive(itemSelect, false);
            Tools.CommonTools.SetActive(itemOpen, false);
            Tools.CommonTools.SetActive(itemClose, true);

            Tools.CommonTools.SetButtonEnable(itemButton, true);
        }

        public bool ShortCut
        {
            get { return false; }
        }

        public bool IsYourButton(UIButton button)
        {
            return (itemButton == button);
        }

        public UIButton Button
        {
            get { return itemButton; }
        }

        public bool EnableButton
        {
            get { return (itemButton != null) ? itemButton.isEnabled : false; }
            set { Tools.CommonTools.SetButtonEnable(itemButton, value); }
        }

        /// <summary>
        /// Shows the open face first and hides the closed one a frame later, so for that frame both
        /// are active and the tile is never drawn with neither face.
        /// </summary>
        public IEnumerator Open()
        {
            Tools.CommonTools.SetActive(itemOpen, true);

            yield return null;

            Tools.CommonTools.SetActive(itemClose, false);
        }

        public void Select()
        {
            var coro = StartCoroutine(Open());

            Tools.CommonTools.SetActive(itemSelect, true);
        }

        /// <summary>
        /// Type 0 shows money, type 1 a multiplier and type 3 a pass or lose outcome. Any other
        /// type changes nothing on screen and returns zero seconds.
        /// </summary>
        public float ShowResult(KLP.SlotMachineA0.SlotMachineA0_BonusItem item)
        {
            switch (item.Type)
            {
                case 0:
                    return UpdateRewardMoney(item.Reward);
                case 1:
                    return UpdateRewardMultiple(item.Reward);
                case 3:
                    return UpdateRewardHurdle(item.Reward);
                default:
                    return 0f;
            }
        }

        /// <summary>
        /// The reward is in hundredths of the total bet: with TotalBetMoney 1000 and reward 250,
        /// each label shows MoneyFormat(2500). Returns the win object's animation clip length, or 2
        /// seconds when no clip is found.
        /// </summary>
        public float UpdateRewardMoney(long reward)
        {
            var coro = StartCoroutine(Open());

            Tools.CommonTools.SetActive(resultWin, true);

            if (rewardLabel != null)
                for (int i = 0; i < rewardLabel.Length; i++)
                    rewardLabel[i].text = Tools.CommonTools.MoneyFormat((long)(Machine.TotalBetMoney * (reward / 100f)));

            return (resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2f;
        }

        /// <summary>
        /// The reward is in hundredths, so a reward of 150 shows as X1.5 on every label; the return
        /// value follows the same clip-or-2-seconds rule.
        /// </summary>
        public float UpdateRewardMultiple(long reward)
        {
            var coro = StartCoroutine(Open());

            Tools.CommonTools.SetActive(resultWin, true);

            if (rewardLabel != null)
                foreach (UILabel label in rewardLabel)
                    label.text = "X" + (reward / 100f).ToString();

            return (resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2f;
        }

        /// <summary>
        /// A zero reward shows the lose object and returns its clip length, with the same 2 second
        /// fallback. Any other value shows PASS on the win object.
        /// </summary>
        public float UpdateRewardHurdle(long reward)
        {
            var coro = StartCoroutine(Open());

            if (reward == 0)
            {
                Tools.CommonTools.SetActive(resultLose, true);
                return (resultLose != null && resultLose.GetComponent<Animation>() != null && resultLose.GetComponent<Animation>().clip != null) ? resultLose.GetComponent<Animation>().clip.length : 2f;
            }

            Tools.CommonTools.SetActive(resultWin, true);

            if (rewardLabel != null)
                for (int i = 0; i < rewardLabel.Length; i++)
                    rewardLabel[i].text = "PASS";

            return (resultWin != null && resultWin.GetComponent<Animation>() != null && resultWin.GetComponent<Animation>().clip != null) ? resultWin.GetComponent<Animation>().clip.length : 2f;
        }
    }
}
