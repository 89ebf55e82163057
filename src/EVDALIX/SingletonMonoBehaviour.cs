/*
 * Gives a MonoBehaviour type one shared instance. The first access uses an existing object of type
 * T, or else creates a GameObject that is kept across scene loads, and then runs OnCreateInstance.
 */
using UnityEngine;

namespace EVDALIX
{
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		protected static T instance;
		

		public static T Instance {
			get {
				if (instance is SingletonMonoBehaviour<T> == false) {
					instance = FindObjectOfType (typeof(T)) as T;
					if (instance is SingletonMonoBehaviour<T> == false) 
					{
						var go = new GameObject(typeof(T).FullName);
						DontDestroyOnLoad(go);
						instance = go.AddComponent<T>();
					}
					(instance as SingletonMonoBehaviour<T>).OnCreateInstance();
				}
				return instance;
			}
		}

		public static void Destroy()
		{
			if( null == instance ) return;
			Object.Destroy(instance.gameObject);
			instance = null;
		}


		public virtual void Initialize(){}

		protected virtual void OnCreateInstance(){}

		protected virtual void OnDestroy()
		{
			// Clearing the slot when the object is destroyed makes the next Instance access look
			// up or create a new one.
			instance = null;
		}

		public static bool IsActive {
			get{
				return instance != null;
			}
		}
	}
}
