/*
 * Plays a logo Animation using either its normal or its fever clip, and picks one of them, or
 * stops it, when the component starts, based on a serialized setting.
 */
using System;
using EVDALIX.Games;
using EVDALIX.UI;
using EVDALIX.Tools;
using UnityEngine;
using Random = UnityEngine.Random;

namespace EVDALIX.Games.G0 {
	[AddComponentMenu("EVDALIX/SLOTS/G0/G000/Logo Controller")]
	public class SlotLogoController : UIBaseWidget {
		[SerializeField]
		protected Animation logo;
		
		/// <summary>
		/// Set in the Inspector, with Default as the initial value, so the normal logo clip plays
		/// on start unless this is changed.
		/// </summary>
		[SerializeField]
		protected PlayAutomatically playAutomatically = PlayAutomatically.Default;
		
		// // // Unity Callbacks // // // 
		
		// Use this for initialization
		protected void Start () { 
			// With no Animation assigned, Start does nothing.
			if(logo != null) {
				switch(playAutomatically) {
				// None stops whatever the Animation component may already be playing.
				case PlayAutomatically.None:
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
		
		// // // Methods // // // 
		public void PlayFever() {
			PlayAnimation("MACHINE.Logo.Fever");
		}
		
		public void PlayDefault() {
			PlayAnimation("MACHINE.Logo");
		}
		
		protected void PlayAnimation(string clip) {
			// Speed 1 plays the clip at its normal rate.
			float duration = CommonTools.PlayAnimation(logo, clip, 1f);
		}
		
		// // // Enum // // // 
		public enum PlayAutomatically {
			None,
			Default,
			Fever,
		}
	}
}
