/*
 * Generic base for the network singleton systems. It gives each system a log prefix built from its
 * full type name in Awake, plus shared Warning, Error and Assert helpers.
 */
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.Popup;

namespace EVDALIX
{
	public class BaseSystem<T> : SingletonNetwork<T> where T : SingletonNetwork<T>
	{
		// Private

		private string LP = "LOG > ";
		
		// Construct & Destruct

		public BaseSystem() : base()
		{
			// Do nothing.
		}

		// Protected

		protected void Log(string message)
		{
		}
		
		protected void Warning(string message)
		{
			PopupLoading popup = PopupLoading.Show(false);
		}
		
		protected void Error(string message)
		{
			PopupLoading.Show(false);
			// Error and a failed Assert both close the current Session after the
			// PopupLoading.Show(false) call.
			SingletonNetwork<Session>.Instance.Close();
		}
		
		protected void Assert(bool condition)
		{
			if (!condition)
			{
				PopupLoading.Show(false);
				SingletonNetwork<Session>.Instance.Close();
			}
		}
		
		protected override void Awake()
		{
			base.Awake();
			
			this.LP = this.GetType().FullName + " > ";
		}
	}
}
