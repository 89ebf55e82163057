/*
 * Sorts the screen into five aspect buckets by height divided by width, and uses the bucket to
 * choose one of five stored BoxCollider centers and sizes. GetRatio recomputes the bucket on every
 * call from Screen.width and Screen.height. UIRatioBoxCollider follows the same cycle as
 * UIRatioPosition: it applies from Awake, again after Start, and whenever the screen size changes
 * or updateNow is set. Each time, it passes the chosen size to an optional listener.
 */
using UnityEngine;

namespace EVDALIX
{
    public static class UIDisplayRatio
    {
        /// <summary>
        /// Last computed bucket; GetRatio overwrites it before returning it.
        /// </summary>
        static DisplayRatio ratio = DisplayRatio.Ratio_Invalid;

        public static DisplayRatio GetRatio()
        {
            // A zero width would divide by zero, so Ratio_Invalid is reported; the callers here
            // map it to 3:2 through their default branch.
            if (Screen.width == 0)
                return DisplayRatio.Ratio_Invalid;

            float height = (float)(Screen.height) / Screen.width;

            DisplayRatio currentRatio = DisplayRatio.Ratio_Invalid;

            // Examples: 1920 × 1080 gives 0.5625 (16:9), 1280 × 768 gives 0.6 (5:3), 1280 × 800
            // gives 0.625 (8:5), 960 × 640 gives 0.667 (3:2), and 1024 × 768 gives 0.75 (4:3).
            // Portrait screens, above 1, land in 4:3.
            if (height < 0.57)
            {
                currentRatio = DisplayRatio.Ratio_16_9;
            }
            else if (height < 0.61)
            {
                currentRatio = DisplayRatio.Ratio_5_3;
            }
            else if (height < 0.626)
            {
                currentRatio = DisplayRatio.Ratio_8_5;
            }
            else if (height < 0.67)
            {
                currentRatio = DisplayRatio.Ratio_3_2;
            }
            else
            {
                currentRatio = DisplayRatio.Ratio_4_3;
            }

            if (currentRatio == DisplayRatio.Ratio_Invalid)
                return DisplayRatio.Ratio_3_2;
            else
                ratio = currentRatio;

            return ratio;
        }
    }
}

namespace EVDALIX.UI
{
    [ExecuteInEditMode]
    [AddComponentMenu("EVDALIX/GUI/Ratio BoxCollider")]
    public class UIRatioBoxCollider : UIBaseWidget
    {
        /// <summary>
        /// One center and size pair per bucket, both zero until set in the inspector.
        /// </summary>
        [System.Serializable]
        protected class BoxColliderSize
        {
            public Vector3 center = Vector3.zero;
            public Vector3 size = Vector3.zero;
        }

        [SerializeField]
        protected bool updateNow = false;

        [SerializeField]
        protected BoxCollider target = null;

        [SerializeField]
        protected GameObject eventListener = null;

        [SerializeField]
        protected BoxColliderSize boxColliderSize_16_9 = new BoxColliderSize();

        [SerializeField]
        protected BoxColliderSize boxColliderSize_5_3 = new BoxColliderSize();

        [SerializeField]
        protected BoxColliderSize boxColliderSize_8_5 = new BoxColliderSize();

        [SerializeField]
        protected BoxColliderSize boxColliderSize_3_2 = new BoxColliderSize();

        [SerializeField]
        protected BoxColliderSize boxColliderSize_4_3 = new BoxColliderSize();

        [SerializeField]
        protected string eventMethod = "OnChangeRatioBoxCollider";

        protected int screenWidth = 0;
        protected int screenHeight = 0;

        protected override void Awake()
        {
            base.Awake();

            // Applies the size before the first frame, since screenWidth starts at 0. Unlike
            // UIRatioPosition, target is not defaulted, so with none set only the listener is
            // told.
            Update();
        }

        protected virtual void Start()
        {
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
                UpdateBoxColliderSize();

                updateNow = false;
            }
        }

        protected void UpdateBoxColliderSize()
        {
            BoxColliderSize boxColliderSize = null;

            switch (UIDisplayRatio.GetRatio())
            {
                case DisplayRatio.Ratio_16_9: boxColliderSize = boxColliderSize_16_9; break;
                case DisplayRatio.Ratio_5_3: boxColliderSize = boxColliderSize_5_3; break;
                case DisplayRatio.Ratio_8_5: boxColliderSize = boxColliderSize_8_5; break;
                case DisplayRatio.Ratio_3_2: boxColliderSize = boxColliderSize_3_2; break;
                case DisplayRatio.Ratio_4_3: boxColliderSize = boxColliderSize_4_3; break;
                default: boxColliderSize = boxColliderSize_3_2; break;
            }

            if (target != null)
            {
                target.center = boxColliderSize.center;
                target.size = boxColliderSize.size;
            }

            // The listener receives the stored BoxColliderSize object itself, not a copy.
            if (eventListener != null) eventListener.SendMessage(eventMethod, boxColliderSize, SendMessageOptions.DontRequireReceiver);
        }
    }
}
