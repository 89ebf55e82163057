/*
 * Plays its configured sound through SlotSound when its object is enabled and stops it when
 * disabled; each behaviour can be switched off. The public methods trigger the same calls by hand.
 * Every call is skipped when SlotSound.IsActive is false.
 */
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.Games.H0
{
    public class SoundComponent : MonoBehaviour
    {
        [SerializeField]
        private SoundName name;

        [SerializeField]
        private bool enableToPlay = true;

        [SerializeField]
        private bool disableOnStop = true;

        void OnEnable()
        {
            if (enableToPlay)
            {
                if (SlotSound.IsActive)
                    SlotSound.Instance.PlaySound(name);
            }
        }

        void OnDisable()
        {
            if (disableOnStop)
            {
                if (SlotSound.IsActive)
                    SlotSound.Instance.StopSound(name);
            }
        }

        public void PlaySound()
        {
            if (SlotSound.IsActive)
                SlotSound.Instance.PlaySound(name);
        }

        public void StopSound()
        {
            if (SlotSound.IsActive)
                SlotSound.Instance.StopSound(name);
        }
    }
}
