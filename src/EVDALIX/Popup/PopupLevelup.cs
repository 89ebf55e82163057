/*
 * Shows the level-up popup with the new level, the reward and, when a matching prefab loads, a
 * slot machine preview, then closes itself after timeout seconds. Initialize stores the values.
 * SetupUI then removes any previous preview, shows the logo again and re-arms the close timer
 * before SetupData builds the new content, so a reused popup shows no stale slot. Closing while at
 * the max level opens PopupMaxLevel next.
 */
using UnityEngine;

using EVDALIX.Tools;
using EVDALIX.DataPool;
using EVDALIX.UI.Lobby;

namespace EVDALIX.Popup
{
	public sealed class PopupLevelup : PopupBaseLayout<PopupLevelup>
	{
		[SerializeField] private UILabel levelText;
		[SerializeField] private UILabel[] rewardText;
		[SerializeField] private GameObject slotContainer;
		[SerializeField] private GameObject logoContainer;
		/// <summary>
		/// Seconds until the popup closes itself. Zero or less schedules no automatic close.
		/// </summary>
		[SerializeField] private float timeout = 5;
		[SerializeField] private string slotPrefabPrefix = string.Empty;

		private int level;
		private long reward;
		private string machine;
		private GameObject slotObject;

		public float SustainmentTime
		{
			get { return timeout; }
		}

		public static PopupLevelup Create(int level, long reward, string machine)
		{
			PopupLevelup popup = OnCreate("POPUP.Levelup");

			popup.Initialize(level, reward, machine);			

			return popup;
		}

		public void Initialize(int level, long reward, string machine)
		{
			this.level = level;
			this.reward = reward;
			this.machine = machine;

			SetupUI();
			SetupData();
		}
		
		private void SetupData()
		{
			if(levelText != null)
				levelText.text = level.ToString();

			foreach(var each in rewardText)
			{
				// Every reward label gets the same formatted amount.
				each.text = reward.MoneyFormat(MoneyCurrency.None, MoneyType.FullMoney, true, false, false, true);
			}

			if(slotContainer != null)
			{
				// The resource path is slotPrefabPrefix followed by the machine name. If nothing
				// loads, no preview is added and the logo stays visible.
				var prefab = Resources.Load(slotPrefabPrefix + machine) as GameObject;

				if(prefab != null)
				{
					slotObject = NGUITools.AddChild(slotContainer, prefab);

					SlotListViewItem item = slotObject.GetComponent<SlotListViewItem>();

					if(item != null)
					{
						item.Data = new SlotData()
						{
							Available = true,
							Lock = false,
							Hot = false,
							New = false
						};
					}

					// The logo is hidden only after a slot preview was added in its place.
					CommonTools.SetActive(logoContainer, false);
				}
			}
		}

		private void SetupUI()
		{
			CancelInvoke("Close");

			if(slotObject != null)
				Destroy(slotObject);

			if (logoContainer != null)
			{
				CommonTools.SetActive(logoContainer, true);
			}

			if(0 < timeout)
				Invoke("Close", timeout);
		}

		public override void Close()
		{
			base.Close();

			// This runs on every close, whether from the timer or from another caller, so reaching
			// the max level always chains the max-level popup.
			if(Singleton<MyInfo>.Instance.Level.Level == Singleton<MyInfo>.Instance.Level.MaxLevel)
			{
				var popup = PopupMaxLevel.Create();
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(true);
		}

		protected override void OnDisable()
		{
			SingletonNetwork<GraphicSystem>.Instance.SetupAntiAliasing(false);

			// Drops any pending timed Close so it cannot run after the popup is hidden.
			CancelInvoke("Close");

			base.OnDisable();
		}
	}
}
