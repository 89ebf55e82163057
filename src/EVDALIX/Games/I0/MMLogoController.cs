/*
 * Swaps the logo sprite between a silver base look and a gold bonus look. Start resets to silver
 * with the flag off. ToggleBonus changes the sprite only when the requested state differs from
 * m_bBonus, so repeated calls with the same value do nothing.
 */
using UnityEngine;
using Genesis;
using Genesis.Audio;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Logo Controller")]
	public class MMLogoController : SlotLogoController
	{
		[SerializeField]
		protected Sprite GoldLogo = null;
		[SerializeField]
		protected Sprite SilverLogo = null;
		[SerializeField]
		private SpriteRenderer LogoRenderer;
		protected bool m_bBonus = false;

		protected void Start()
		{
			m_bBonus = false;
			LogoRenderer.sprite = SilverLogo;
		}

		/// <summary>
		/// Left empty, so no idle animation plays for this logo.
		/// </summary>
		public override void PlayIdleAnimation()
		{
		}

		protected void TransitionToBonus()
		{
			LogoRenderer.sprite = GoldLogo;
		}

		protected void TransitionFromBonus()
		{
			LogoRenderer.sprite = SilverLogo;
		}

		public void ToggleBonus(bool bEnable)
		{
			if (m_bBonus != bEnable)
			{
				m_bBonus = bEnable;

				if (bEnable)
					TransitionToBonus();
				else
					TransitionFromBonus();
			}
		}
    }
}
