/*
 * Drives the bonus character's animations: enabling it plays an intro clip and then loops an idle
 * clip, and the result and trap reactions switch to clips that play once.
 */
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/BonusGame Character")]
    public class SlotBonusGameCharacter : UIBaseWidget
    {
        protected virtual void OnEnable()
        {
            GetComponent<Animation>().Play("BONUSGAME.Char.Start");
            // The loop starts when the intro clip ends, timed with Invoke from the clip length.
            Invoke("StartLoopAni", GetComponent<Animation>().GetClip("BONUSGAME.Char.Start").length);
        }

        protected void StartLoopAni()
        {
            GetComponent<Animation>().wrapMode = WrapMode.Loop;
            GetComponent<Animation>().Play("BONUSGAME.Char.Loop");
        }

        /// <summary>
        /// PlayQueued starts the result clip after the current clip finishes instead of cutting it
        /// off.
        /// </summary>
        public void ResultGood()
        {
            GetComponent<Animation>().wrapMode = WrapMode.Once;
            GetComponent<Animation>().PlayQueued("BONUSGAME.Char.Good");
        }

        public void ResultBad()
        {
            GetComponent<Animation>().wrapMode = WrapMode.Once;
            GetComponent<Animation>().PlayQueued("BONUSGAME.Char.Bad");
        }

        /// <summary>
        /// Plays at once, then returns to the loop half a second after the clip ends.
        /// </summary>
        public void PlayBad()
        {
            GetComponent<Animation>().wrapMode = WrapMode.Once;
            GetComponent<Animation>().Play("BONUSGAME.Char.Bad");
            Invoke("StartLoopAni", GetComponent<Animation>().GetClip("BONUSGAME.Char.Bad").length + 0.5f);
        }
    }
}
