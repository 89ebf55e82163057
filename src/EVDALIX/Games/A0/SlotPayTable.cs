/*
 * Fills the pay table popup each time it is enabled, using data from the SlotLogic singleton. Each
 * card label lists that entry's non-zero payouts, highest count first. Every scatter label gets
 * the same localized list, built from PayTable entry 10. Only the first MaxBetLineCount win line
 * objects stay active.
 */
using UnityEngine;
using System.Reflection;
using EVDALIX.Popup;
using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
    [AddComponentMenu("EVDALIX/SLOTS/A0/A000/PayTable")]
    public class SlotPayTable : PopupBase
    {
        [SerializeField]
        protected UILabel[] rewardCards = null;
        [SerializeField]
        protected UILabel[] rewardScatter = null;        
        [SerializeField]
        protected GameObject[] winLines = null;

        /// <summary>
        /// Resetting the pay table just closes the popup.
        /// </summary>
        public void Reset()
        {
            Close();
        }

        protected SlotLogic Logic
        {
            get
            {
                return SlotLogic.Instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            // Both label arrays are checked here because UpdatePayTable indexes them without null
            // checks; winLines may be left empty.
            if(rewardCards == null || rewardCards.Length <= 0)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Reward Cards] must not be empty");
            }
            if(rewardScatter == null || rewardScatter.Length <= 0)
            {
                Error(MethodBase.GetCurrentMethod().Name + " > [Reward Scatter] must not be empty");
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // The text is rebuilt on every enable, so it follows the current SlotLogic state
            // rather than values cached at load.
            UpdatePayTable();
        }

        /// <summary>
        /// Label i reads PayTable[i], so PayTable needs at least as many entries as rewardCards
        /// has, plus entry 10 for the scatter.
        /// </summary>
        protected void UpdatePayTable()
        {
            string msg = string.Empty;
            for(int i = 0; i < rewardCards.Length; ++i)
            {
                msg = string.Empty;                
                // Walks from the highest index down, skipping zero payouts. For rewards
                // {0,0,5,20,100} the text is "5 : 100\n4 : 20\n3 : 5", where index j is shown as
                // count j+1.
                for(int j = Logic.PayTable[i].rewards.Length - 1; j >= 0; --j)
                {
                    int val = Logic.PayTable[i].rewards[j];
                    if(val > 0)
                    {
                        if(!string.IsNullOrEmpty(msg))
                        {
                            msg += "\n";
                        }
                        msg += (j + 1) + " : " + val;
                    }
                }
                rewardCards[i].text = msg;
            }

            msg = string.Empty;
            for(int j = Logic.PayTable[10].rewards.Length - 1; j >= 0; --j)
            {
                int val = Logic.PayTable[10].rewards[j];
                if(val > 0)
                {
                    if(!string.IsNullOrEmpty(msg))
                    {
                        msg += "\n";
                    }
                    // The localized template receives the count (j+1) as argument 0 and the payout
                    // as argument 1.
                    msg += string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.A0.PayTable.Card.Scatter.Reward"), (j+1), val);
                }
            }
            foreach(var label in rewardScatter)
            {
                label.text = msg;
            }

            for(int i = 0; winLines != null && i < winLines.Length; ++i)
            {
                CommonTools.SetActive(winLines[i], i < Logic.MaxBetLineCount);
            }
        }
    }
}
