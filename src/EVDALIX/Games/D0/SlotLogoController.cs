/*
 * Plays a logo Animation: on Start the serialized setting stops it or plays the default or fever
 * clip, and other code can switch clips later through PlayDefault and PlayFever.
 */
namespace EVDALIX.Games.D0 {
	using UnityEngine;
	using EVDALIX.UI;

	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/Logo Controller")]
	public class SlotLogoController : UIBaseWidget {
		[SerializeField]
		protected Animation logo;

		[SerializeField]
		protected PlayAutomatically playAutomatically = PlayAutomatically.Default;

		protected virtual void Start() {
			if (logo != null) {
				switch(playAutomatically) {
					case PlayAutomatically.None: {
										logo.Stop();
									}; break;
					case PlayAutomatically.Default: {
										PlayDefault();
									}; break;
					case PlayAutomatically.Fever: {
										PlayFever();
									}; break;
				}
			}
		}

		public void PlayFever() {
			PlayAnimation("MACHINE.Logo.Fever");
		}

		public void PlayDefault() {
			PlayAnimation("MACHINE.Logo");
		}

		/// <summary>
		/// Repeats the null check because the public play methods can run without an assigned
		/// Animation.
		/// </summary>
		protected void PlayAnimation(string clip) {
			if (logo != null) {
				bool _result = logo.Play(clip);
			}
		}

		public enum PlayAutomatically {
			None, 
			Default, 
			Fever, 
		}
	}
}
