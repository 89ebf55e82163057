/*
 * Mirrors the SleepTimeout setting onto Unity's Screen.sleepTimeout. Awake subscribes to setting
 * changes and then applies the stored value once, and every later assignment to SleepTimeout
 * writes straight through to the screen.
 */
using UnityEngine;

namespace EVDALIX
{
	public sealed class ApplicationSystem : BaseSystem<ApplicationSystem>
	{
		// Private

		private int sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;

		// Construct & Destruct

		public ApplicationSystem()
		{
			// Do nothing.
		}

		// Public

		public int SleepTimeout
		{
			get { return this.sleepTimeout; }
			set { this.sleepTimeout = value; this.SetupSleepTimeout(this.sleepTimeout); }
		}

		// Protected

		private void SetupSleepTimeout(int timeout)
		{
			Screen.sleepTimeout = timeout;
		}

		protected override void Awake()
		{
			base.Awake();

			SingletonNetwork<SettingSystem>.Instance.ActionSettings += this.OnUpdateSettings;
			OnUpdateSettings(SettingSystem.SettingTypes.SleepTimeout);
		}

		private void OnUpdateSettings(SettingSystem.SettingTypes type)
		{
			if (type == SettingSystem.SettingTypes.SleepTimeout)
			{
				string str;
				str = SingletonNetwork<SettingSystem>.Instance.GetProfile(type, out str);
				int timeout = -1;
				// int.TryParse sets timeout to 0 when the profile text is not a number, so the -1
				// start value never survives and a bad entry yields 0.
				bool succ = int.TryParse(str, out timeout);
				SleepTimeout = timeout;
			}
		}
	}
}
