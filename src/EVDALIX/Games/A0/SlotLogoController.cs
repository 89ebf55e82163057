/*
 * Plays the logo's Animation clips: at Start it stops the logo or plays the default or fever clip
 * per the inspector setting, and the public methods switch clips later.
 */
using UnityEngine;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/Logo Controller")]
	public class SlotLogoController : EVDALIX.UI.UIBaseWidget
	{
		public enum PlayAutomatically
		{
			None,
			Default,
			Fever
		}

		[SerializeField] protected Animation logo;
		[SerializeField] protected PlayAutomatically playAutomatically = PlayAutomatically.Default;

		protected virtual void Start()
		{
			if (logo != null)
			{
				switch (playAutomatically) {
				case PlayAutomatically.None:
					// None stops any clip the Animation started on its own.
					logo.Stop();
					break;
				case PlayAutomatically.Default:
					PlayDefault();
					break;
				case PlayAutomatically.Fever:
					PlayFever();
					break;
				}
			}
		}

		public void PlayFever()
		{
			PlayAnimation("MACHINE.Logo.Fever");
		}

		public void PlayDefault()
		{
			PlayAnimation("MACHINE.Logo");
		}

		protected void PlayAnimation(string clip)
		{
			// The null check lets calls succeed when no logo is assigned.
			if (logo != null) logo.Play(clip);
		}
	}
}
