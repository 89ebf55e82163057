/*
 * Moves a transform to one of five stored local positions, chosen by the screen's aspect bucket
 * from UIDisplayRatio. It also passes that position to an optional listener through SendMessage.
 * Update reapplies it when the screen size changes or when updateNow is set, which the serialized
 * toggle also allows in edit mode. GetCurrentRatioPos and SetCurrentRatioPos read and write the
 * slot for the current bucket.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    [AddComponentMenu("EVDALIX/GUI/Ratio Position")]
    [ExecuteInEditMode]
    public class UIRatioPosition : UIBaseWidget
    {
        [SerializeField]
        protected bool updateNow = false;

        [SerializeField]
        protected Transform target = null;

        [SerializeField]
        protected GameObject eventListener = null;

        [SerializeField]
        protected Vector3 position_16_9 = Vector3.zero;

        [SerializeField]
        protected Vector3 position_5_3 = Vector3.zero;

        [SerializeField]
        protected Vector3 position_8_5 = Vector3.zero;

        [SerializeField]
        protected Vector3 position_3_2 = Vector3.zero;

        [SerializeField]
        protected Vector3 position_4_3 = Vector3.zero;

        [SerializeField]
        protected string eventMethod = "OnChangeRatioPosition";

        public GameObject EventListener
        {
            get { return eventListener; }
            set { eventListener = value; }
        }

        protected int screenWidth = 0;
        protected int screenHeight = 0;

        protected override void Awake()
        {
            base.Awake();

            if (target == null) target = transform;

            // Applies the position before the first frame; screenWidth starts at 0, so any nonzero
            // screen width counts as a change.
            Update();
        }

        protected virtual void Start()
        {
            // Forces one more apply on the first Update after Start.
            updateNow = true;
        }

        protected virtual void Update()
        {
            if (screenWidth != Screen.width || screenHeight != Screen.height)
            {
                screenWidth = Screen.width;
                screenHeight = Screen.height;
                updateNow = true;
            }

            if (updateNow)
            {
                UpdatePosition();

                updateNow = false;
            }
        }

        protected void UpdatePosition()
        {
            Vector3 pos = Vector3.zero;

            switch (UIDisplayRatio.GetRatio())
            {
                case DisplayRatio.Ratio_16_9: pos = position_16_9; break;
                case DisplayRatio.Ratio_5_3: pos = position_5_3; break;
                case DisplayRatio.Ratio_8_5: pos = position_8_5; break;
                case DisplayRatio.Ratio_3_2: pos = position_3_2; break;
                case DisplayRatio.Ratio_4_3: pos = position_4_3; break;
                // Ratio_Invalid, returned when Screen.width is 0, falls back to the 3:2 position.
                default: pos = position_3_2; break;
            }

            if (target != null) target.localPosition = pos;
            // With DontRequireReceiver, a listener lacking eventMethod is skipped without an
            // error.
            if (eventListener != null) eventListener.SendMessage(eventMethod, pos, SendMessageOptions.DontRequireReceiver);
        }

        public Vector3 GetCurrentRatioPos()
        {
            Vector3 pos = Vector3.zero;
            switch (UIDisplayRatio.GetRatio())
            {
                case DisplayRatio.Ratio_16_9: pos = position_16_9; break;
                case DisplayRatio.Ratio_5_3: pos = position_5_3; break;
                case DisplayRatio.Ratio_8_5: pos = position_8_5; break;
                case DisplayRatio.Ratio_3_2: pos = position_3_2; break;
                case DisplayRatio.Ratio_4_3: pos = position_4_3; break;
                default: pos = position_3_2; break;
            }

            return pos;
        }

        /// <summary>
        /// Stores into the current bucket's slot without moving target; the value shows on the next
        /// apply, after a resize or when updateNow is set.
        /// </summary>
        public void SetCurrentRatioPos(Vector3 position)
        {
            switch (UIDisplayRatio.GetRatio())
            {
                case DisplayRatio.Ratio_16_9: position_16_9 = position; break;
                case DisplayRatio.Ratio_5_3: position_5_3 = position; break;
                case DisplayRatio.Ratio_8_5: position_8_5 = position; break;
                case DisplayRatio.Ratio_3_2: position_3_2 = position; break;
                case DisplayRatio.Ratio_4_3: position_4_3 = position; break;
                default: position_3_2 = position; break;
            }

            return;
        }
    }
}
