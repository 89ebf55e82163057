/*
 * Shows the finish stage. Run opens it with a clip chosen by the cutting result, and GameOver
 * passes the finish multiple to the finish target and returns its wait in seconds.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
    [AddComponentMenu("EVDALIX/SLOTS/B0/B000/SpecialGame Finish")]
    public class SlotSpecialGameFinish : UIBaseWidget
    {
        [SerializeField]
        protected SlotSpecialGameFinishTarget finishTarget;

        public void Reset()
        {
            if (finishTarget != null) finishTarget.Reset();
            gameObject.SetActive(false);
        }

        public void Run(int cuttingResult)
        {
            gameObject.SetActive(true);
            // A result of 2 plays SPECIALGAME.Finish.Open2, while a negative result plays nothing.
            if (cuttingResult >= 0) GetComponent<Animation>().Play(string.Format("SPECIALGAME.Finish.Open{0}", cuttingResult));
        }

        public float GameOver(int finishMultiple)
        {
            return finishTarget.OnFinish(finishMultiple);
        }
    }
}
