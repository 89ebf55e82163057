/*
 * A button that swaps the sprite name on its own UISprite, using ButtonAtlas, as the pointer
 * enters, leaves, presses and releases, with separate names for the enabled, hover and click
 * looks.
 */
using UnityEngine;

namespace Genesis.NGUI
{
	[AddComponentMenu("NGUI/Interaction/MultipleSpriteButton")]
	[RequireComponent(typeof(UISprite))]
	public class UIMultipleSpriteButton : UIButton
	{
		#region Members
		public UIAtlas ButtonAtlas;

		public string EnabledSpriteName;

		public string DisabledSpriteName;
		
		public string HoverSpriteName;

		public string ClickSpriteName;

		private UISprite m_oSprite;
		#endregion

		#region MonoBehaviour
		void Awake()
		{
			m_oSprite = gameObject.GetComponent<UISprite>();
		}
		#endregion

		#region Methods
		/// <summary>
		/// Each enable resets the sprite to the enabled name, so a button hidden mid-hover comes
		/// back in its normal look.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();

			m_oSprite.atlas = ButtonAtlas;
			m_oSprite.spriteName = EnabledSpriteName;
		}

		public override void OnHover(bool isOver)
		{
			// A disabled button ignores hover entirely, base handling included.
			if (isEnabled == false)
			{
				return;
			}

			base.OnHover(isOver);

			m_oSprite.atlas = ButtonAtlas;

			if (isOver == true)
			{
				m_oSprite.spriteName = HoverSpriteName;
			} else {
				m_oSprite.spriteName = EnabledSpriteName;
			}
		}

		public override void OnPress(bool isPressed)
		{
			if (isEnabled == false)
			{
				return;
			}

			base.OnPress(isPressed);
			
			m_oSprite.atlas = ButtonAtlas;
			
			// Release returns to the enabled sprite even while the pointer is still over the
			// button.
			if (isPressed == true)
			{
				m_oSprite.spriteName = ClickSpriteName;
			} else {
				m_oSprite.spriteName = EnabledSpriteName;
			}
		}		
		#endregion
	}
}
