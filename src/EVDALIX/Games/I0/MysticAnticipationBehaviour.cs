namespace EVDALIX.Games.I0
{
    using System.Collections;
    using System.Collections.Generic;
    
    using Genesis.Audio;
    using Genesis.Presentation.Reels.Behaviours;
    using Genesis.M4.BusinessLogic;
    
    using UnityEngine;
    
    /// <summary>The behaviour of anticipation during free spin.</summary>
    [AddComponentMenu("EVDALIX/SLOTS/I0/I008/Anticipation Behaviour")]
    public class MysticAnticipationBehaviour : AnticipationBehaviour
    {
        /// <summary>The name of the anticipate sound.</summary>
        public string AnticipateSound;
        
        /// <summary>Play the animation after delay seconds.</summary>
        /// <param name="delay">Delay time.</param>
        public void Play(float delay)
        {
            // The handle isn't kept, so Abort stops the sound but not a pending delayed start.
            Coroutine coroutine = StartCoroutine(this.playAfterSeconds(delay));
        }

        /// <summary>Abort this anticipation.</summary>
        public void Abort()
        {
            AudioManager audioManager = AudioManager.Get();
            // Fades out over one second; a call before the delay ends doesn't stop the later play.
            audioManager.StopSound(this.AnticipateSound, 1f);
        }

        /// <summary>Plays the sound after seconds.</summary>
        /// <returns>The yield result.</returns>
        /// <param name="delay">Delay time.</param>             
        protected IEnumerator playAfterSeconds(float delay)
        {
            // Waits for the delay, then plays once; a zero delay still waits one frame.
            yield return new WaitForSeconds(delay);
            this.playAnticipation();
        }

        /// <summary>Play anticipate sound.</summary>
        protected void playAnticipation()
        {
            AudioManager.Get().Play(this.AnticipateSound);
        }
    }
}
