/*
 * Base class for the data pools, built on Singleton<T>. Warning hides the loading popup; Error and
 * a failed Assert also close the network session.
 */
using UnityEngine;


using EVDALIX;
using EVDALIX.Popup;

namespace EVDALIX.DataPool
{
	public class BasePool<T> : Singleton<T>
	{
		string LP = "LOG > ";		
		protected override void OnCreateInstance() {
			base.OnCreateInstance ();
			// The log prefix becomes the concrete pool's full type name.
			LP = GetType().FullName + " > ";
		}
		
		protected void Log(string msg) {
		}
		
		protected void Warning(string msg) {
			PopupLoading.Show(false);
		}
		
		protected void Error(string msg) {
			EVDALIX.Popup.PopupLoading.Show(false);
			SingletonNetwork<Session>.Instance.Close();
		}
		
		protected void Assert(bool condition) {
			if (false == condition) {
				EVDALIX.Popup.PopupLoading.Show(false);
				SingletonNetwork<Session>.Instance.Close();
			}
		}
	}
}
