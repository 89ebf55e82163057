/*
 * Provides the base MonoBehaviour for UI components, plus a generic layout base that keeps one
 * static instance per T. Instance returns the stored object, or otherwise finds one in the scene,
 * or otherwise creates a new GameObject named after T and adds T to it. Awake registers the first
 * instance that wakes. OnDestroy and the static Destroy both clear the field, so a later Instance
 * access finds or creates a new one. The widget base also converts values between local and world
 * space using only this transform's localScale.
 */
using EVDALIX.Popup;

using UnityEngine;

namespace EVDALIX.UI
{
    public class UIBaseLayout<T> : UIBaseWidget where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (!(UIBaseLayout<T>.instance is UIBaseLayout<T>))
                {
					UIBaseLayout<T>.instance = FindObjectOfType(typeof(T)) as T;

                    if (!(UIBaseLayout<T>.instance is UIBaseLayout<T>))
                    {
						GameObject o = new GameObject(typeof(T).FullName);
						UIBaseLayout<T>.instance = o.AddComponent<T>();
                    }
                }

                return UIBaseLayout<T>.instance;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            if (UIBaseLayout<T>.instance == null)
            {
                UIBaseLayout<T>.instance = this as T;
            }
        }

        /// <summary>
        /// Destroys the whole GameObject, not just the component, and clears the field at once
        /// rather than waiting for OnDestroy.
        /// </summary>
        public static void Destroy()
        {
            if (UIBaseLayout<T>.instance == null)
                return;

            GameObject.Destroy(UIBaseLayout<T>.instance.gameObject);

            UIBaseLayout<T>.instance = null;
        }

        public virtual void Initialize() { }

        protected virtual void OnDestroy()
        {
            UIBaseLayout<T>.instance = null;
        }

        /// <summary>
        /// Checks the stored field without triggering the find-or-create logic in Instance.
        /// </summary>
        public static bool IsActive
        {
            get
            {
                return UIBaseLayout<T>.instance != null;
            }
        }

        /// <summary>
        /// IsActive is checked first, so Instance here returns the stored object rather than
        /// creating one.
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                return IsActive && Tools.CommonTools.GetActive(UIBaseLayout<T>.Instance.gameObject);
            }
        }
    }

    public class UIBaseWidget : MonoBehaviour
    {
        string LP = "LOG > ";


        protected virtual void Awake()
        {
            LP = GetType().FullName + " > ";
        }

        /// <summary>
        /// Each axis is multiplied by this transform's own localScale, and parent scales are
        /// ignored. With localScale.x 2, L2WX(3) returns 6 and W2LX(6) returns 3. A zero scale
        /// component makes the W2L methods divide by zero, which yields infinity or NaN.
        /// </summary>
        public Vector3 L2W(Vector3 local)
        {
            return new Vector3(L2WX(local.x), L2WY(local.y), L2WZ(local.z));
        }
        
        public Vector3 W2L(Vector3 world)
        {
            return new Vector3(W2LX(world.x), W2LY(world.y), W2LZ(world.z));
        }
                
        public float L2WX(float local)
        {
            return local * transform.localScale.x;
        }
       
        public float W2LX(float world)
        {
            return world / transform.localScale.x;
        }
        
        public float L2WY(float local)
        {
            return local * transform.localScale.y;
        }

        public float W2LY(float world)
        {
            return world / transform.localScale.y;
        }

        public float L2WZ(float local)
        {
            return local * transform.localScale.z;
        }

        public float W2LZ(float world)
        {
            return world / transform.localScale.z;
        }


        protected void Log(string msg)
        {
        }

        protected void Warning(string msg)
        {
            var popup = PopupLoading.Show(false);
        }

        /// <summary>
        /// Shows the loading popup and closes the network session. The message is not used.
        /// </summary>
        protected void Error(string msg)
        {
            var popup = PopupLoading.Show(false);
            SingletonNetwork<Session>.Instance.Close();
        }

        protected void Assert(bool condition)
        {
            if (!condition)
            {
				var popup = PopupLoading.Show(false);
                SingletonNetwork<Session>.Instance.Close();
            }
        }
    }
}
