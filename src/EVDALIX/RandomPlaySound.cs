/*
 * Plays sounds from a list at random, with random pauses between them. Play schedules PlaySound
 * after a delay between min and max. Each PlaySound plays one sound and schedules the next call
 * after that sound's length plus a new random delay, so a pause of min to max follows the end of
 * each sound. Stop cancels pending PlaySound calls but leaves a playing sound running.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX
{
    [AddComponentMenu("EVDALIX/FX/Random Play Sound")]
    public class RandomPlaySound : UIBaseWidget
    {
        [SerializeField] protected SoundPlayer[] sounds = null;
        [SerializeField] protected float min = 0.0f;
        [SerializeField] protected float max = 0.0f;

        private int current = -1;

        public void Play()
        {
            this.Stop();
            this.Invoke("PlaySound", UnityEngine.Random.Range(this.min, this.max));
        }

        protected void PlaySound()
        {
            if (this.sounds.Length <= 0)
                return;

            if (this.current == -1)
            {
                this.current = UnityEngine.Random.Range(0, this.sounds.Length);
            }
            else
            {
                this.CurrentSoundStop();

                // Picks a different sound from the last one: rand runs from 0 to n-2, and the loop
                // counts it down while skipping the current index. With 3 sounds, current 1 and
                // rand 1, index 0 uses up rand and index 2 is chosen. With only one sound the loop
                // finds nothing, so the same sound plays again.
                var rand = UnityEngine.Random.Range(0, this.sounds.Length - 1);
                for (var i = 0; i < this.sounds.Length; ++i)
                {
                    if (this.current != i)
                    {
                        if (rand == 0)
                        {
                            this.current = i;
                            break;
                        }
                        --rand;
                    }
                }
            }
            this.sounds[this.current].Play();
            this.Invoke("PlaySound", UnityEngine.Random.Range(this.min + this.sounds[this.current].Property.AudioClip.length, this.max + this.sounds[this.current].Property.AudioClip.length));
        }

        public void Stop()
        {
            this.CancelInvoke("PlaySound");
        }

        private void CurrentSoundStop()
        {
            if (this.sounds[this.current] != null && this.sounds[this.current].IsPlay() == true)
                this.sounds[this.current].Stop();
        }
    }
}
