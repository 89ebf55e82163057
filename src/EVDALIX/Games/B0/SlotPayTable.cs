/*
 * Fills the pay-table popup's labels from the shared SlotLogic each time the popup is enabled.
 * Awake checks that the label arrays are set, and OnEnable calls UpdatePayTable. That method
 * writes one text per card label from the PayTable entry with the same index, writes one shared
 * text built from entry 10 into every scatter label, and turns win-line objects on or off by
 * MaxBetLineCount.
 */
using UnityEngine;
using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.Popup;

namespace EVDALIX.Games.B0 
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/PayTable")]
    public class SlotPayTable : PopupBase 
    {
        [SerializeField]
        UILabel[] rewardCards;
        [SerializeField]
        UILabel[] rewardScatter;

        [SerializeField]
        GameObject[] winLines;

        /// <summary>
        /// Only closes the popup; nothing else needs clearing because every label is rebuilt on the
        /// next enable.
        /// </summary>
        public void Reset()
        {
            Close();
        }

        SlotLogic Logic
        {
            get
            {
                return UIBaseLayout<SlotLogic>.Instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            if (rewardCards == null || rewardCards.Length <= 0) { Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Reward Cards] must not be empty"); }
            if (rewardScatter == null || rewardScatter.Length <= 0) { Error(System.Reflection.MethodBase.GetCurrentMethod().Name + " > [Reward Scatter] must not be empty"); }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdatePayTable();
        }

        void UpdatePayTable()
        {
            string text = string.Empty;

            // Label i is paired with PayTable[i] by index, so PayTable needs at least as many
            // entries as rewardCards.
            for (int i = 0; i < rewardCards.Length; i++)
            {
                text = string.Empty;

                // Walks rewards from last to first so higher counts are listed first; index j is
                // shown as count j+1, and payouts of zero or less are skipped. Example: rewards
                // {0,0,5,20,100} give "5 : 100\n4 : 20\n3 : 5".
                for (int j = Logic.PayTable[i].rewards.Length-1; j >= 0; j--)
                {
                    if (Logic.PayTable[i].rewards[j] <= 0) continue;
                    // A newline goes only between entries, so a row with no positive payout leaves
                    // the label empty.
                    if (!string.IsNullOrEmpty(text)) text += "\n";
                    text += (j + 1).ToString() + " : " + Logic.PayTable[i].rewards[j].ToString();
                }

                rewardCards[i].text = text;
            }




            text = string.Empty;

            // Same descending order for entry 10, but each line comes from a localized template
            // that receives the count (i+1) and the payout.
            for (int i = Logic.PayTable[10].rewards.Length - 1; i >= 0; i--)
            {
                if (Logic.PayTable[10].rewards[i] <= 0) continue;
                if (!string.IsNullOrEmpty(text)) text += "\n";
                text += string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.B0.PayTable.Card.Scatter.Reward"), i + 1, Logic.PayTable[10].rewards[i]);
            }

            foreach (UILabel labelRewardScatter in rewardScatter)
            {
                labelRewardScatter.text = text;
            }




            // winLines may be null. Lines whose index is below MaxBetLineCount are shown, so a
            // count of 20 with 25 objects activates the first 20.
            for (int i = 0; winLines != null && i < winLines.Length; i++)
            {
                CommonTools.SetActive(winLines[i], i < Logic.MaxBetLineCount );
            }
        }
    }
}
