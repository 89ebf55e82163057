/*
 * Plays an ambient sound effect over and over at random times while the object is enabled.
 * Enabling starts a single loop coroutine. Disabling stops it and clears the handle, so enabling
 * again starts a fresh loop with a new first delay.
 */
using EVDALIX.Tools;
using EVDALIX.UI;
using System.Collections;
using UnityEngine;

namespace EVDALIX.Games.D0
{
    [AddComponentMenu("EVDALIX/SLOTS/D0/D000/Ambient Sound")]
    public class SlotAmbientSound : UIBaseWidget
    {
        [SerializeField] protected AudioClip ambientSound;
        [SerializeField] protected float delayMin;
        [SerializeField] protected float delayMax;
        [SerializeField] protected float intervalMin;
        [SerializeField] protected float intervalMax;

        protected Coroutine ambientCoroutine = null;

        protected virtual void OnEnable()
        {
            if (ambientCoroutine == null)
                ambientCoroutine = StartCoroutine(UpdateAmbient());
        }

        protected virtual void OnDisable()
        {
            if (ambientCoroutine != null)
            {
                StopCoroutine(ambientCoroutine);
                ambientCoroutine = null;
            }
        }

        protected IEnumerator UpdateAmbient()
        {
            while(true)
            {
                yield return new WaitForSeconds(Random.Range(delayMin, delayMax));

                SoundSystem.Instance.PlaySoundEFX(ambientSound);

                // This wait covers the clip's own length plus a random gap, and the loop then adds
                // another random delay. For example, a 2 s clip with a 3–5 s gap and a 1–2 s delay
                // puts 6–9 s between starts.
                yield return new WaitForSeconds(ambientSound.length + Random.Range(intervalMin, intervalMax));
            }
        }
    }
}
