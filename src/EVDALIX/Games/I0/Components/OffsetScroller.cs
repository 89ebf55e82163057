/*
 * Scrolls a renderer's main texture by writing a new texture offset every frame on X, Y or both.
 * When the component is disabled, the offset captured at Start is put back.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.Components
{
    public class OffsetScroller : MonoBehaviour
    {

        [SerializeField]
        public float ScrollSpeed;

        [SerializeField]
        public bool IsOffsetX;

        [SerializeField]
        public bool IsOffsetY;

        private Vector2 savedOffset;
        private Renderer scrollerRenderer;

        void Awake()
        {
            scrollerRenderer = GetComponent<Renderer>();
        }

        void Start()
        {
            // sharedMaterial is the material asset shared by every renderer that uses it. The
            // scroll therefore shows on all of them, and restoring it in OnDisable keeps the asset
            // from being left shifted.
            savedOffset = scrollerRenderer.sharedMaterial.GetTextureOffset("_MainTex");
        }

        void Update()
        {
            if (IsOffsetX || IsOffsetY)
            {
                // Repeat wraps the value into [0, 1). With speed 0.25 at 6 seconds the product is
                // 1.5, giving 0.5. Because it uses Time.time, the offset depends on total game
                // time, not on how long the component has been enabled.
                float offset = Mathf.Repeat(Time.time * ScrollSpeed, 1);
                // An axis that is not scrolled keeps its saved value.
                Vector2 newOffset = new Vector2(savedOffset.x, savedOffset.y);

                if (IsOffsetX)
                {
                    newOffset.x = offset;
                }
                if (IsOffsetY)
                {
                    newOffset.y = offset;
                }

                scrollerRenderer.sharedMaterial.SetTextureOffset("_MainTex", newOffset);
            }
        }

        void OnDisable()
        {
            scrollerRenderer.sharedMaterial.SetTextureOffset("_MainTex", savedOffset);
        }
    }
}
