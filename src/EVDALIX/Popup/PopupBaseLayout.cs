/*
 * Keeps one static instance of each popup type T: it is found in the scene, created on demand, or
 * set in Awake, and cleared when destroyed. OnCreate reuses a live instance or builds one from a
 * prefab through PopupBaseSystem, then opens it on the system's next layer.
 */
using UnityEngine;

namespace EVDALIX.Popup
{
	public class PopupBaseLayout<T> : PopupBase where T : PopupBase {
		private static T instance;
		public static T Instance
		{
			get
			{
				// The `is T` test fails only when the field is null, and OnDestroy clears the
				// field, so a destroyed popup is looked up again.
				if(instance is T == false) {
					instance = FindObjectOfType(typeof(T)) as T;
					
					if(instance is T == false) {
						// The fallback is a bare GameObject carrying only the component, with no
						// prefab content.
						var obj = new GameObject(typeof(T).FullName);
						instance = obj.AddComponent<T>();
					}
				}

				return instance;
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			GameObject.DontDestroyOnLoad(gameObject);

			// Only the first awakened instance is kept; a later one never replaces it.
			if (instance == null){
				instance = this as T;
			}
		}
	
		public static void Destroy() {
			if(instance == null) return;
	
			Destroy(instance.gameObject);
			instance = null;
		}

		protected virtual void OnDestroy() {		
			instance = null;
		}

		public static bool IsActive{
			get {
				return instance != null;
			}
		}
		
		public static bool IsVisible{
			get {
				return IsActive ? EVDALIX.Tools.CommonTools.GetActive(Instance.gameObject) : false;
			}
		}

		public static T OnCreate(string prefab)
		{
			PopupBaseSystem system = PopupBaseSystem.Instance;
			PopupLayer layer = system.NextLayer;

			// Visibility is read before Open, so the second argument is true only when the popup
			// was not already showing.
			bool isVisible = IsVisible;

			T popup;
			if(IsActive)
				popup = Instance;
			else
				popup = system.CreatePopup(prefab) as T;

			popup.Open(layer, !isVisible);
			return popup;
		}

		public static T OnCreate(Object prefab)
		{
			PopupBaseSystem system = PopupBaseSystem.Instance;
			PopupLayer layer = system.NextLayer;
			
			bool isVisible = IsVisible;
			
			T popup;
			if(IsActive)
				popup = Instance;
			else
				popup = system.CreatePopup(prefab) as T;
			
			popup.Open(layer, !isVisible);
			return popup;
		}
	}	
}
