/*
 * Defines the slice target for the cutting stage, with empty virtual hooks for gauge, section and
 * finish animations that a derived target can fill in. A slice plays the cutting sound and sends
 * Cutting to eventReceiver. StopAni disables the collider, so further slices stop registering.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineB0;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Cutting Target")]
    public class SlotSpecialGameCuttingTarget : UIBaseWidget
    {
        [SerializeField]
        protected GameObject eventReceiver;

        protected SlotMachine Machine
        {
            get { return UIBaseLayout<GameMain>.Instance as SlotMachine; }
        }

        public virtual void Reset()
        {
        }

        public virtual void IncreaseGauge(int gaugeSection)
        {
        }

        public virtual void DecreaseGauge(int gaugeSection)
        {
        }

        public virtual void PlaySectionAni(bool increase, int gaugeSection)
        {
        }

        public virtual void PlayFinishAni()
        {
        }

        public virtual void StopAni(bool end)
        {
            GetComponent<Collider2D>().enabled = false;
        }

        protected virtual void OnSpriteSliced(object message)
        {
            AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Machine.SpecialGameCuttingSound);
            // Calls any Cutting method on eventReceiver's components, and SlotSpecialGameCutting
            // declares one.
            eventReceiver.SendMessage("Cutting", SendMessageOptions.DontRequireReceiver);
        }

        public virtual int GetCuttingResult()
        {
            // A result of -1 means no result, and SlotSpecialGameFinish.Run then skips its open
            // clip.
            return -1;
        }
    }
}
