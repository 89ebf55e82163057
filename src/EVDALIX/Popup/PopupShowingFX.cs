/*
 * Plays show and hide animations for the popups listed in each entry, listening to
 * PopupBaseSystem.ActionPopupShowing only while the application is playing. A shared counter makes
 * the show animation play only when the first listed popup opens, and the hide animation only when
 * the last one closes.
 */
using UnityEngine;
using System.Collections.Generic;
using EVDALIX.UI;

namespace EVDALIX.Popup
{
	[System.Serializable]
	public class ShowingFX
	{
		#region Fields

		//
		// Fields

		[SerializeField] public string					name;
		[SerializeField] public Animation				target;
		[SerializeField] public AnimationClip			animation;

		// Animation과 연결된 Popup 이용시 컨트롤하기 위해 사용하는 변수.
		[HideInInspector] public List<string>			popupNames;

		#endregion
	}

	[ExecuteInEditMode]
	public class PopupShowingFX : UIBaseWidget
	{
		#region Fields

		//
		// Fields

		[SerializeField] protected List<ShowingFX> 		popupShowingFX	= new List<ShowingFX>();
		[SerializeField] protected List<ShowingFX> 		popupHidingFX	= new List<ShowingFX>();

		// Popup이 2개 이상 겹치는 경우 처리하기 위한 변수.
		private int showingCount;

		#endregion
		

		#region MonoBehaviour

		//
		// MonoBehaviour

		// Update is called once per frame
		protected virtual void Update() {}

		// This function is called when the object becomes enabled and active.
		protected virtual void OnEnable()
		{
			// The component also runs in edit mode, so it subscribes only in play mode.
			if (Application.isPlaying)
				SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing += OnPopupShowing;
		}

		// This function is called when the behaviour becomes disabled () or inactive.
		protected virtual void OnDisable()
		{
			if (Application.isPlaying)
				SingletonNetwork<PopupBaseSystem>.Instance.ActionPopupShowing -= OnPopupShowing;
		}

		#endregion
		

		#region Methods

		//
		// Methods

		protected virtual void OnPopupShowing(string popup, bool show)
		{
			var shown = (show) ? popupShowingFX : popupHidingFX;

			foreach (var value in shown)
			{
				foreach (var name in value.popupNames)
				{
					if (popup == name)
					{
						// Trace: show A plays the show clip and the count goes 0 to 1; show B 1 to
						// 2 with no play; hide B 2 to 1; hide A finds 1, plays the hide clip, and
						// the count goes to 0. Only the first matching entry is handled, and the
						// count never drops below zero.
						if ((show && showingCount == 0) || (!show && showingCount == 1))
						{
							value.target.Stop();
							var startPlay = value.target.Play(value.animation.name);
						}

						showingCount += (show) ? 1 : -1;
						showingCount = Mathf.Max(showingCount, 0);
						return;
					}
				}
			}
		}

		#endregion
	}
}
