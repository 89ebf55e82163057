/*
 * Applies the same lazy single-instance pattern to KLPMonoBehaviour types, and Awake also removes
 * duplicates placed in a scene.
 */
using UnityEngine;
using EVDALIX.ELTATEC;

namespace EVDALIX
{
	public abstract class SingletonNetwork<T> : KLPMonoBehaviour where T : KLPMonoBehaviour
	{
		static T instance;

		protected SingletonNetwork() {}

		public static T Instance {
			get {
				if (instance is SingletonNetwork<T> == false) {
					instance = FindObjectOfType (typeof(T)) as T;
					if (instance is SingletonNetwork<T> == false) 
					{
						var go = new GameObject(typeof(T).FullName);
						DontDestroyOnLoad(go);
						instance = go.AddComponent<T>();
					}
					(instance as SingletonNetwork<T>).OnCreateInstance ();
				}
				return instance;
			}
		}
		/// <summary>
		/// The first object to wake claims the slot and persists across scene loads. Any later
		/// duplicate destroys its own GameObject, so only one instance stays alive.
		/// </summary>
		protected virtual void Awake() {

			if (instance == null || instance == this as T) {
				instance = this as T;
				DontDestroyOnLoad( gameObject );
			} else {
				Destroy (gameObject);
			}
		}

		/// <summary>
		/// Destroys the held object and clears the slot so that the next access rebuilds it.
		/// </summary>
		public static void Destroy()
		{
			if( null == instance ) return;
			Object.Destroy( instance.gameObject );
			instance = null;
		}

		public virtual void Initialize(){}

		protected virtual void OnCreateInstance(){}

		protected virtual void OnDestroy()
		{
			instance = null;
		}

		public static bool IsActive {
			get{
				return instance != null;
			}
		}
	}
}
