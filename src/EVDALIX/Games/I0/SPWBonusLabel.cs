/*
 * Fills the bonus intro text label for a bonus kind k from localized strings and scales the label
 * to fit. For Korean the label always uses the 36 unit scale and every text is formatted with the
 * free spin count. For other languages kinds 3, 4 and 6 use the smaller 28 unit scale and the
 * count is not inserted. Kinds 7 to 9 share one template filled with two feature names, while
 * every other kind reads its own key.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
    public class SPWBonusLabel : MonoBehaviour
    {
        private const string key = "SLOT.I013.FreeGame.Intro.";
        [SerializeField]
        UILabel TextLabel;

        string keepStr;
        Vector3 smallS = new Vector3(28, 28, 1);
        Vector3 largeS = new Vector3(36, 36, 1);

        public void changeLabel(int k, int FreeSpinCount)
        {
            // Template for kinds 7 to 9; the Korean branch passes two localized names plus the
            // count as arguments 0 to 2, other languages pass only two fixed names.
            keepStr = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I013.FreeGame.Intro.7");
            if (SingletonNetwork<LocalizationSystem>.Instance.CurrentLanguage == SystemLanguage.Korean)
            {
                transform.localScale = largeS;
                string mult = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I013.FreeGame.Intro.MultiplierMan");
                string spinTwin = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I013.SubstitutionPays.Intro4");
                string expandMan = SingletonNetwork<LocalizationSystem>.Instance.Localize("SLOT.I013.SubstitutionPays.Intro3");

                switch (k)
                {
                    case 7:
                        TextLabel.text = string.Format(keepStr, mult, spinTwin, FreeSpinCount);
                        break;
                    case 8:
                        TextLabel.text = string.Format(keepStr, mult, expandMan, FreeSpinCount);
                        break;
                    case 9:
                        TextLabel.text = string.Format(keepStr, spinTwin, expandMan, FreeSpinCount);
                        break;
                    default:
                        // The key is the prefix plus the number, e.g. k = 2 reads
                        // "SLOT.I013.FreeGame.Intro.2", and FreeSpinCount is passed as argument 0.
                        TextLabel.text = string.Format(SingletonNetwork<LocalizationSystem>.Instance.Localize(key + k), FreeSpinCount);
                        break;
                }
            }
            else
            {
                transform.localScale = (k == 4 || k == 3 || k == 6) ? smallS : largeS;
                switch (k)
                {
                    case 7:
                        TextLabel.text = string.Format(keepStr, "MULTIPLIER MAN", "THE SPIN TWINS");
                        break;
                    case 8:
                        TextLabel.text = string.Format(keepStr, "MULTIPLIER MAN", "EXPANDO-MAN");
                        break;
                    case 9:
                        TextLabel.text = string.Format(keepStr, "THE SPIN TWINS", "EXPANDO-MAN");
                        break;
                    default:
                        // Here the localized text is shown without formatting, so FreeSpinCount is
                        // not used.
                        TextLabel.text = SingletonNetwork<LocalizationSystem>.Instance.Localize(key + k);
                        break;
                }
            }
        }
    }
}
