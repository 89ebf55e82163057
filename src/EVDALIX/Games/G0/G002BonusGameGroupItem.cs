/*
 * Caches the item's local position, rotation and scale in Awake so that Reset can undo what a
 * reveal animation changed; the bonus group calls Reset before animating an item.
 */
using UnityEngine;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu("EVDALIX/SLOTS/G0/G002/BonusGame Group Item")]
	public class G002BonusGameGroupItem : SlotBonusGameGroupItem
	{
		protected Vector3 position;
		protected Quaternion rotation;
		protected Vector3 scale;

		protected override void Awake()
		{
			base.Awake();

			position = transform.localPosition;
			rotation = transform.localRotation;
			scale = transform.localScale;
		}

		public void Reset()
		{
			transform.localPosition = position;
			transform.localRotation = rotation;
			transform.localScale = scale;
		}
	}
}
