/*
 * Plays a random clip from sounds over and over at random intervals, using Unity's Invoke
 * scheduling. Play restarts the cycle after a min–max delay, and Stop cancels the pending call.
 */
using UnityEngine;
using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/Random Sound Player")]
    public class SlotRandomPlaySound : UIBaseWidget 
    {
        [SerializeField]
        protected AudioClip[] sounds;

        [SerializeField]
        protected float min = 2.0f;

        [SerializeField]
        protected float max = 5.0f;

        public void Play()
        {
            Stop();
            Invoke("RandomPlaySound", Random.Range(min, max));
        }

        protected void RandomPlaySound()
        {
            // With an empty array the cycle ends without rescheduling.
            if (sounds.Length <= 0) return;

            int index = Random.Range(0, sounds.Length);
            AudioSource source = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(sounds[index]);
            // The clip's length is added to both bounds so the gap counts from the clip's end.
            // Example: a 3 s clip with min 2 and max 5 gives 5–8 s.
            Invoke("RandomPlaySound", Random.Range(min + sounds[index].length, max + sounds[index].length));
        }

        public void Stop()
        {
            CancelInvoke("RandomPlaySound");
        }
    }
}
