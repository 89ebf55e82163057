/*
 * GAF symbol with an extra static sprite frame; playing the sticky animation only enables that
 * frame through the base sprite helper.
 */
using UnityEngine;

namespace Genesis.Presentation.Symbols
{
    public class StickyGAFSymbol : Genesis.Presentation.Symbols.GAF.GAFSymbol
    {
        [SerializeField]
        protected SpriteRenderer spStaticFrame;

        public void PlayStickyFrameAnimation()
        {
            SetStickyFrameEnabled(true);
        }

        public void SetStickyFrameEnabled(bool enabled)
        {
            EnableSpriteInternal(spStaticFrame, enabled);
        }
    }
}
