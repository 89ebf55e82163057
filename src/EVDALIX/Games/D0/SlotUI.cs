/*
 * Opens and closes a UI panel with optional animation clips. Show(true) activates the panel,
 * cascades Show to linked SlotUI panels and plays the open clip. Show(false) plays the close clip
 * and deactivates the panel after the clip's length, or at once when there is no clip.
 */
using UnityEngine;

using EVDALIX.UI;
using EVDALIX.Games;
using EVDALIX.Tools;

namespace EVDALIX.Games.D0
{
	[AddComponentMenu("EVDALIX/SLOTS/D0/D000/UI")]
	public class SlotUI : UIBaseWidget
	{
		[SerializeField] protected Animation showingFx	= null;
		[SerializeField] protected AnimationClip openAnimation	= null;
		[SerializeField] protected AnimationClip closeAnimation	= null;

		[SerializeField] protected SlotUI[] enableObjects	= null;
		[SerializeField] protected SlotUI[] disableObjects	= null;

		public bool test	= false;

		public void Reset()
		{
			CommonTools.SetActive(this.gameObject, false);
		}

		public void Show(bool show = true)
		{
			// Requests matching the current active state are ignored, which also stops linked
			// panels from being re-cascaded.
			if (show != this.gameObject.activeSelf)
			{
				if (show)
				{
					CommonTools.SetActive(this.gameObject, true);

					if (enableObjects != null && enableObjects.Length > 0)
					{
						for(int i=0; i<enableObjects.Length; ++i)
						{
							enableObjects[i].Show(true);
						}
					}

					if (disableObjects != null && disableObjects.Length > 0)
					{
						for (int i=0; i<disableObjects.Length; ++i)
						{
							disableObjects[i].Show(false);
						}
					}

					if (showingFx != null)
					{
						if (openAnimation != null)
						{
							bool loopStarted = showingFx.Play(openAnimation.name);
						}
					}
				}
				else
				{
					if (showingFx != null)
					{
						if (closeAnimation != null)
						{
							bool loopStarted = showingFx.Play(closeAnimation.name);
							// The panel stays active until HideObject runs, so a Show(true) during
							// the close clip is ignored.
							Invoke("HideObject", closeAnimation.length);
							return;
						}
					}

					HideObject();
				}
			}
		}

		public void Hide()
		{
			this.Show(false);
		}

		protected void HideObject()
		{
			CommonTools.SetActive(this.gameObject, false);
		}

		protected void OnDisable()
		{
			// This drops every pending Invoke on this component, so a scheduled HideObject never
			// fires after an external deactivation.
			this.CancelInvoke();
		}
	}
}
