/*
 * Flies a symbol object along an arc from a start to an end local position, then plays its hide
 * animation. Setup places and activates it and scales speed and arc height by the distance, and
 * Update advances a timer each frame until the flight ends. OnDisable rewinds the timer and
 * re-arms Update, so a reused object can be set up again.
 */
using EVDALIX.Tools;
using UnityEngine;

namespace EVDALIX.Games.F0
{
    public class EventSymbol : LinkedEventBase
    {
        private SlotMachine SlotMachine
        {
            get
            {
                return GameMain.Instance as SlotMachine;
            }
        }

        private Animator animator;

        private Vector3 startPosition;
        private Vector3 endPosition;

        private float fixTime;
        private float pow = 1f;
        private float waitTime = 0.5f;

        /// <summary>
        /// Turned off by HideAnimation so that Update stops moving the object once it starts
        /// hiding.
        /// </summary>
        private bool update = true;

        void Awake()
        {
            animator = gameObject.GetComponent<Animator>();
        }

        void OnEnable()
        {
            // Clears the hide flag so that a reused object is visible again when it is re-enabled.
            animator.SetBool("Hide", false);
        }

        void OnDisable()
        {
            fixTime = 0f;
            update = true;
        }

        public void Setup(SymbolPosition pos, Vector3 start, Vector3 end)
        {
            startPosition = start;
            endPosition = end;

            fixTime = 0f;
            // Distance divided by 1200 sets both duration and arc height. A 600-unit flight gives
            // pow 0.5, so the timer runs twice as fast and the arc peaks 100 units high.
            pow = (start - end).magnitude / 1200f;
            gameObject.transform.localPosition = start;
            
            CommonTools.SetActive(gameObject, true);
            update = true;
        }

        public void HideAnimation()
        {
            update = false;
            animator.SetBool("Hide", true);
        }
        void Update()
        {
            if (!update)
            {
                return;
            }

            // The timer runs from 0 to waitTime as a pause, then from waitTime to waitTime+1 as
            // the flight. Past that point the object snaps to the end and hides.
            if (fixTime > 1f + waitTime)
            {
                gameObject.transform.localPosition = endPosition;
                HideAnimation();
                return;
            }


            // Equal start and end give pow 0, which the division below cannot take, so the symbol
            // hides at once.
            if (pow == 0f)
            {
                HideAnimation();
                return;
            }

            fixTime += Time.deltaTime / pow;

            if (fixTime < waitTime)
            {
                // During the pause the timer gets an extra deltaTime, which shortens the wait.
                fixTime += Time.deltaTime;
                return;
            }

            // Lerp clamps t to 0..1, and the sine adds a hump that is zero at both ends and
            // highest mid-flight.
            Vector3 pos = Vector3.Lerp(startPosition, endPosition, fixTime - waitTime);
            pos.y += Mathf.Sin(3.1415927f * (fixTime - waitTime)) * 200f * pow;
            gameObject.transform.localPosition = pos;
        }
    }
}
