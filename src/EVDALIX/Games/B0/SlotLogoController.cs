/*
 * Plays a logo Animation once at Start according to a serialized mode, and lets other code switch
 * it between the default and fever clips by clip name.
 */
using UnityEngine;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/Logo Controller")]
	public class SlotLogoController : EVDALIX.UI.UIBaseWidget
	{
		#region PlayAutomatically constants
		public enum PlayAutomatically
		{
			None,
			Default,
			Fever
		};
		#endregion
        
        #region Editable
        [SerializeField] protected Animation logo;

		/// <summary>
		/// Read only in Start, so changing it later has no effect.
		/// </summary>
		[SerializeField] protected PlayAutomatically playAutomatically		= PlayAutomatically.Default;
        #endregion

        #region Init Methods
        protected virtual void Start()
		{
			if (this.logo != null)
			{
				switch (this.playAutomatically)
				{
					case PlayAutomatically.None:
							// None stops whatever clip would otherwise autoplay.
							this.logo.Stop();
					break;

					case PlayAutomatically.Default:
							this.PlayDefault();
					break;

					case PlayAutomatically.Fever:
							this.PlayFever();
					break;
				}
			}
		}
		#endregion
        
        #region Clip Handling Methods
        public void PlayFever()
		{
			this.PlayAnimation("MACHINE.Logo.Fever");
		}

		public void PlayDefault()
		{
			this.PlayAnimation("MACHINE.Logo");
		}
		
		/// <summary>
		/// Does nothing without an assigned Animation; Animation.Play returns false when the clip
		/// name is absent.
		/// </summary>
		protected void PlayAnimation(string clip)
		{
			if (this.logo != null)
			{
				bool		playback	= this.logo.Play(clip);
			}
		}
		#endregion
	}
}
