/*
 * Resizes an NGUI panel's clip area every frame to follow the camera's pixel size, in edit mode
 * too. The pixel size is turned into UI units through the parent UIRoot. The chosen Style then
 * sets the clip width and height (clipRange z and w). They become multiples of the screen size,
 * multiples of height only, or initialSize scaled to keep its aspect. The panel is written only
 * when the range changes, and a change can pull its draggable panel back inside bounds.
 */
using UnityEngine;

namespace EVDALIX.UI
{
    [ExecuteInEditMode]
    [AddComponentMenu("EVDALIX/GUI/Ratio Panel Clipping Size")]
    public class UIRatioPanelClippingSize : UIBaseWidget
    {
        public enum Style
        {
            None = 0,
            Horizontal,
            Vertical,
            Both,
            BasedOnHeight,  //以Height为基准，剪切区域与显示比例无关
            
            FillKeepingRatio,  //保持外部最小，内部不超出

            FitInternalKeepingRatio,  //保持内部最小，外部全填充
        }

        [SerializeField]
        protected Camera uiCamera = null;

        [SerializeField]
        protected UIPanel target = null;

        [SerializeField]
        protected Style style = Style.None;

        [SerializeField]
        protected bool runOnlyOnce = false;

        [SerializeField]
        protected Vector2 relativeSize = Vector2.one;

        [SerializeField]
        protected Vector2 initialSize = Vector2.one;

        [SerializeField]
        protected bool resetOnChangeClipRange = false;

        protected Rect boundary;
        protected UIRoot root = null;

        protected Animation animationFX;
        protected UIDraggablePanel dragPanel;

        /// <summary>
        /// Looked up from target on first use and cached once found; stays null if target has no
        /// UIDraggablePanel.
        /// </summary>
        protected UIDraggablePanel DragPanel
        {
            get
            {
                if (dragPanel == null)
                {
                    if (target != null)
                    {
                        dragPanel = target.GetComponent<UIDraggablePanel>();
                    }
                }
                return dragPanel;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            animationFX = GetComponent<Animation>();
            boundary = new Rect();
        }

        protected void Start()
        {
            //寻找Camera
            if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

            root = NGUITools.FindInParents<UIRoot>(gameObject);

            if (DragPanel != null)
                DragPanel.ResetPosition();
        }

        protected void Update()
        {
            if (target == null) return;

            if (animationFX != null)
            {
                // Leaves the clip range untouched while this object's animation plays.
                if (animationFX.isPlaying) return;
            }

            if (style != Style.None)
            {
                float pixelSizeAdjustment = 1.0f;
                //UI Root是否存在
                if (uiCamera != null)
                {
                    boundary = uiCamera.pixelRect;
                    if (root != null)
                    {
                        pixelSizeAdjustment = root.pixelSizeAdjustment;
                    }
                }
                else return;

                float width = boundary.width;
                float height = boundary.height;

                // Converts pixels to UI units: with activeHeight 768 and a 1536-pixel-tall camera,
                // ratio 0.5 halves both sizes. root is non-null here, because pixelSizeAdjustment
                // only leaves 1 when root was found.
                if (pixelSizeAdjustment != 1.0f && height > 1f)
                {
                    //注意资源方面处理ratio
                    float ratio = root.activeHeight / height;
                    width *= ratio;
                    height *= ratio;
                }

                Vector4 clipRange = target.clipRange;

                // Example: relativeSize (1.5, 1) and height 640 give 960 × 640, whatever the
                // width.
                if (style == Style.BasedOnHeight)
                {
                    clipRange.z = relativeSize.x * height;
                    clipRange.w = relativeSize.y * height;
                }
                else if (style == Style.FillKeepingRatio)
                {
                    // Keeps initialSize's aspect and covers the screen. For a 1136 × 640 screen
                    // and initialSize 960 × 640, the screen is wider, so width is matched and
                    // height becomes 640 × 1136 / 960 ≈ 757.
                    float ratio = width / height;
                    float ratio2 = initialSize.x / initialSize.y;

                    if (ratio2 < ratio)
                    {
                        float ratio3 = width / initialSize.x;

                        clipRange.z = width;
                        clipRange.w = initialSize.y * ratio3;
                    }
                    else
                    {
                        float ratio3 = height / initialSize.y;

                        clipRange.z = initialSize.x * ratio3;
                        clipRange.w = height;
                    }
                }
                else if (style == Style.FitInternalKeepingRatio)
                {
                    // Keeps initialSize's aspect and fits inside the screen: the same 1136 × 640
                    // screen and 960 × 640 size take the height branch and give 960 × 640.
                    float ratio = width / height;
                    float ratio2 = initialSize.x / initialSize.y;

                    if (ratio2 > ratio)
                    {
                        float ratio3 = width / initialSize.x;

                        clipRange.z = width;
                        clipRange.w = initialSize.y * ratio3;
                    }
                    else
                    {
                        float ratio3 = height / initialSize.y;

                        clipRange.z = initialSize.x * ratio3;
                        clipRange.w = height;
                    }
                }
                else
                {
                    // Horizontal and Vertical change only their own axis; the other keeps its
                    // current value.
                    if (style == Style.Both || style == Style.Horizontal) clipRange.z = relativeSize.x * width;

                    if (style == Style.Both || style == Style.Vertical) clipRange.w = relativeSize.y * height;
                }

                if (target.clipRange != clipRange)
                {
                    target.clipRange = clipRange;

                    // Bounds are restricted only in play mode and only when the range actually
                    // changed.
                    if (resetOnChangeClipRange)
                    {
                        if (Application.isPlaying)
                        {
                            if (DragPanel != null) DragPanel.RestrictWithinBounds(true);
                        }
                    }
                }

                // In play mode the component removes itself after its first applied frame; in edit
                // mode it keeps running.
                if (runOnlyOnce)
                {
                    if (Application.isPlaying)
                    {
                        Destroy(this);
                    }
                }
            }
        }
    }
}
