/*
 * Shows and hides a G0 UI panel, optionally with its open and close clips. Hiding runs as a
 * coroutine that waits for the close clip before deactivating. The coroutine handle is kept so
 * that a show during a pending close can cancel it before the panel is switched off. Run shows the
 * panel without the open clip and plays its run clip.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.Tools;
using EVDALIX.UI;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G000/UI")]
	public class SlotUI : UIBaseWidget
	{
		[SerializeField] protected Animation showingFx;

		public Animation ShowingFx{ get { return showingFx;	} }

		/// <summary>
		/// Handle to the pending hide, which is cancelled when the panel is shown again.
		/// </summary>
		private Coroutine closeRoutine;

		//==============================================================
		// Public Methods:
		//==============================================================
		public void Reset ()
		{
			CommonTools.SetActive(this, false);
		}

		public void Show (bool show)
		{
			Show(show, true);
		}
		
		public void Show (bool show, bool animate)
		{
			// Skips calls that match the current state. An exception is a show while a close is
			// pending, as the object is still active while the close clip plays.
			if (show == gameObject.activeSelf && !(show && closeRoutine != null))
				return;

			if (showingFx == null)
				animate = false;

			if (show){
				if (closeRoutine != null)
				{
					// Cancelled so the pending hide cannot switch the panel off after it has been
					// shown again.
					StopCoroutine(closeRoutine);
					closeRoutine = null;
				}
				CommonTools.SetActive(this, true);

				if (animate)
				{
					if (!showingFx.IsPlaying("UI.Open"))
						showingFx.Play("UI.Open");
				}
			}
			else
				closeRoutine = StartCoroutine(Close(animate));
		}

		public void Run ()
		{
			Show(true, false);

			if(showingFx != null)
				showingFx.Play("UI.Run");
		}

		protected IEnumerator Close (bool animate)
		{
			if (showingFx == null)
				animate = false;
			
			if (animate)
			{
				// If the close clip is already running, this call deactivates nothing and leaves
				// that to the hide that started it.
				if (!showingFx.IsPlaying("UI.Close"))
				{
					showingFx.Play("UI.Close");

					while (showingFx.isPlaying)
						yield return null;
					
					CommonTools.SetActive(this, false);
				}
			}
			else
				CommonTools.SetActive(this, false);
		}
	}
}
