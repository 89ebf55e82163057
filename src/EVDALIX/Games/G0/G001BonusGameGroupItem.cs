/*
 * Stores a tile's match name as the sprite of its background and reads it back from there, so the
 * sprite is the tile's only record of its match.
 */
using UnityEngine;

namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G001/BonusGame Group Item")]
    public class G001BonusGameGroupItem : SlotBonusGameGroupItem
    {
        #region FIELDS
        [SerializeField]
        protected UISprite background;
        #endregion

        #region HELPER
        public void SetMatchName(string name)
        {
            if (this.background != null) this.background.spriteName = name;
        }

        public string GetMatchName()
        {
            string name = (this.background == null) ? string.Empty : this.background.spriteName;
            return name;
        }
        #endregion
    }
}
