/*
 * Shows the free spin notice for this game. It keeps the wild symbol chosen in the bonus selector
 * and looks up its sprite in an inspector list. It then fills the notice's message label with
 * localized text in which "{x}" is replaced by strAddtionalInfo. The transition simply waits 2.5
 * seconds and then reports the animation finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Events = Genesis.M4.Events;

namespace EVDALIX.Games.I0
{
    public class MysticSlotMachineDialogMessage : SlotDialogMessage
    {
        [SerializeField]
        private UISprite secondWild;

        [SerializeField]
        private List<WildSymbolInfo> wildSymbolsData;

        private string secondWildSymbol;

        public void setSecondWildSymbol(string symbol)
        {
            this.secondWildSymbol = symbol;
        }

        protected override void SetFreeSpinNotifyLabels()
        {
            // The sprite is set before the base labels; an unmatched symbol yields an empty sprite
            // name.
            this.secondWild.spriteName = getSpriteName();

            base.SetFreeSpinNotifyLabels();

            string spinFreeSpins = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I008.Features.FreeSpinNotifyDetail");
            spinFreeSpins = spinFreeSpins.Replace("{x}", this.strAddtionalInfo);

            this.FreeSpinNotifiy.transform.Find("MessageLabel").GetComponentInChildren<UILabel>().text = spinFreeSpins;

        }

        protected override IEnumerator OnTransitionAnimateStart()
        {
            yield return new WaitForSeconds(2.5f);
            this.OnAnimationFinished(null);
        }

        private string getSpriteName()
        {
            // The search is linear and the first entry whose name matches wins; an unset symbol
            // returns empty unless an entry's name is also null.
            for (int i = 0; i < wildSymbolsData.Count; ++i)
            {
                if (wildSymbolsData[i].name == this.secondWildSymbol)
                {
                    return wildSymbolsData[i].spriteName;
                }
            }

            return string.Empty;
        }

        [System.Serializable]
        public class WildSymbolInfo
        {
            public string name;
            public string spriteName;
        }
    }
}
