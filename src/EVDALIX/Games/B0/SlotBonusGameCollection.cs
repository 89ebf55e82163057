/*
 * Shows one marker per collected bonus game plus an activation effect, and tells the caller how
 * long the newly shown markers animate.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Collection")]
    public class SlotBonusGameCollection : UIBaseWidget
    {
        [SerializeField]         protected GameObject[] collections;
        [SerializeField]         protected GameObject activatedFX;
        [SerializeField]         protected AudioClip soundFX;

        /// <summary>
        /// Hides every marker and the activation effect, so that Setup counts markers as newly
        /// shown again.
        /// </summary>
        public void Reset()
        {
            foreach (var node in collections)
            {
                CommonTools.SetActive(node, false);
            }

            CommonTools.SetActive(activatedFX, false);
        }

        /// <summary>
        /// Activates markers 0 to numberOfBonusGames - 1 and returns the longest clip length among
        /// the newly activated ones, always including the last. For example, with 3 and markers 0
        /// and 1 already active, only marker 2's clip length is returned. Zero or less returns 0
        /// without playing a sound; numberOfBonusGames must not exceed the number of markers.
        /// </summary>
        public float Setup(int numberOfBonusGames)
        {
            if (numberOfBonusGames <= 0)
            {
                return 0;
            }

            AudioSource sd = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(soundFX, 0, false, false, false, 1, 1);

            float durationTime = 0;
            for (int i = 0; i < numberOfBonusGames - 1; ++i)
            {
                if (collections[i].activeInHierarchy == false)
                {
                    CommonTools.SetActive(collections[i], true);
                    durationTime = Mathf.Max(durationTime, collections[i].GetComponent<Animation>().clip.length);
                }
            }
            CommonTools.SetActive(collections[numberOfBonusGames - 1], true);
            durationTime = Mathf.Max(durationTime, collections[numberOfBonusGames - 1].GetComponent<Animation>().clip.length);

            return durationTime;
        }

        /// <summary>
        /// Without an activation effect, the second-to-last marker's state is read instead.
        /// Assigning to the property switches the effect on.
        /// </summary>
        public bool Activate { get { return activatedFX != null ? CommonTools.GetActive(activatedFX) : CommonTools.GetActive(collections[collections.Length - 2]); } set { CommonTools.SetActive(activatedFX, true); } }

    }
}
