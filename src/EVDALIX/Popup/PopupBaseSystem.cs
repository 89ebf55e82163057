/*
 * Tracks open popups in a list sorted by first-camera depth, highest first. From that order it
 * derives the camera depth and z position for the next popup. Register and Unregister switch a
 * blocking UI object on while any listed popup has DisableEventSystem set. It also routes Escape
 * front to back, closes all popups and instantiates popup prefabs.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDALIX.Popup
{
	public sealed class PopupBaseSystem : BaseSystem<PopupBaseSystem> {
		#region internal configurations
		/// <summary>
		/// The top-most and middle layers are fixed at depths 100 and 99, and NextLayer never hands
		/// out a depth of 100 or more.
		/// </summary>
		const float topMostCameraDepth = 100;
		const float middleCameraDepth = 99;
		const float topMostPositionZ = -100;
		const float middlePositionZ = -99;
		/// <summary>
		/// The first popup gets depth 10 and z -10; each one stacked above adds 3 to the depth and
		/// -10 to z.
		/// </summary>
		const float defaultCameraDepth = 10;
		const float defaultCameraDepthIncrement = 3;
		const float defaultPositionZ = -10;
		const float defaultPositionZIncrement = -10;
		#endregion
		#region public members
		// users can handle prefab popup animation by this action
		public System.Action<string, bool> ActionPopupShowing;
		#endregion

		#region instants
		List<PopupBase> popupList = new List<PopupBase>();
		GameObject dontTouchUGUI;
		#endregion

		#region public functions
		public List<PopupBase> PopupList {
			get {
				return popupList;
			}
		}

		public GameObject DontTouchUGUI {
			set {
				dontTouchUGUI = value;
			}
		}

		public void Register(PopupBase popup) {
			// A popup registered twice is listed once, but the list is still re-sorted.
			if(popupList.Find(source => source == popup) == null) {
				popupList.Add(popup);
			}

			Sort();

			// Unity's bool conversion is false when the blocking object is unassigned or
			// destroyed.
			if(dontTouchUGUI) {
				if(popup.DisableEventSystem) {
					EVDALIX.Tools.CommonTools.SetActive(dontTouchUGUI, true);
				}
			}
		}

		public void Sort() {
			// Popups sort by descending depth, and a popup without a camera compares equal to
			// anything. Example: for a at 10 and b at 13 the result is 3, so b comes first.
			popupList.Sort((a, b) => {
				if(a.FirstCamera == null || b.FirstCamera == null)
					return 0;
				return (int)(b.FirstCamera.depth - a.FirstCamera.depth);
			});
		}

		public bool Unregister(PopupBase popup) {
			bool result = popupList.Remove(popup);

			if(dontTouchUGUI) {
				// One remaining popup that disables the event system is enough to return early and
				// leave the blocker on.
				for(int i = 0; i < popupList.Count; ++i) {
					if(popupList[i].DisableEventSystem) {
						return result;
					}
				}

				EVDALIX.Tools.CommonTools.SetActive(dontTouchUGUI, false);
			}

			return result;
		}

		public bool OnKeyUpEscape() {
			// Because the list is front-most first, the top-most popup that handles Escape
			// consumes it.
			foreach(var popup in PopupList) {
				if(popup.OnKeyUpEscape()) {
					return true;
				}
			}
			return false;
		}

		public void CloseAll() {
			foreach(var popup in PopupList) {
				if(popup.FirstCamera != null)
					popup.Close();
			}
		}

		#region UI Layer
		public PopupLayer NextLayer {
			get {
				if(popupList.Count > 0) {
					// The first camera popup whose depth plus 3 stays below 100 sets the layer.
					// Example: top popup at depth 13 and z -20 gives depth 16 and z -30. A popup
					// at 99 is skipped in favour of the next one below it. An empty list gives the
					// default layer.
					foreach(var popup in PopupList) {
						if(popup.FirstCamera != null) {
							if(popup.FirstCamera.depth + defaultCameraDepthIncrement < topMostCameraDepth) {
								return new PopupLayer(popup.FirstCamera.depth + defaultCameraDepthIncrement, new Vector3(0, 0, popup.transform.position.z + defaultPositionZIncrement));
							}
						}
					}
				}

				return new PopupLayer(defaultCameraDepth, new Vector3(0, 0, defaultPositionZ));
			}
		}
		
		public PopupLayer TopMostLayer {
			get {
				return new PopupLayer(topMostCameraDepth, new Vector3(0, 0, topMostPositionZ));
			}
		}

		public PopupLayer MiddleLayer {
			get {
				return new PopupLayer(middleCameraDepth, new Vector3(0, 0, middlePositionZ));
			}
		}
		#endregion

		public PopupBase CreatePopup(string prefabName) {
			// A missing resource logs a warning and returns null.
			Object prefab = Resources.Load(prefabName);
			if(prefab == null) {
				Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > prefab " + prefabName + " not found!");
				return null;
			}

			return CreatePopup(prefab);
		}

		public PopupBase CreatePopup(Object prefab) {
			// The `as` cast yields null when the prefab is not a GameObject.
			GameObject go = Object.Instantiate(prefab) as GameObject;
			if(go == null) {
				Warning(System.Reflection.MethodBase.GetCurrentMethod().Name + " > prefab " + prefab + " is failed to load!");
				return null;
			}
			// Renaming to the prefab name drops Unity's "(Clone)" suffix.
			go.name = prefab.name;

			return go.GetComponent<PopupBase>();
		}
		#endregion
	}
}
