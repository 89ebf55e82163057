/*
 * Shows the slot's payout list as a popup and keeps its labels in step with the logic's displayed
 * pay values. While the popup is enabled it listens to Logic.ActionUpdatePayTable and refills
 * every row when that fires; it also refills once as soon as it is enabled.
 */
using UnityEngine;
using System;
using EVDALIX.UI;
using EVDALIX.Popup;
using EVDALIX.Tools;

namespace EVDALIX.Games.C0
{
	/// <summary>
	/// Slot pay table.
	/// </summary>
	[AddComponentMenu("EVDALIX/SLOTS/C0/C000/PayTable")]
	public class SlotPayTable : PopupBase
	{
		[Serializable]
		public class PayLable
		{
			public UILabel[] labels;
		}

		#region Property
		[SerializeField]	protected PayLable[] rewardCards;
		#endregion

		#region Helper Property
		protected SlotLogic Logic { get { return UIBaseLayout<SlotLogic>.Instance; } }
		#endregion

		#region Function
		public void Reset()
		{
			CommonTools.SetActive(gameObject, false);
		}
		#endregion

		#region UnityEngine.MonoBehaviour
		protected override void Awake()
		{
			base.Awake();

			if(rewardCards == null || rewardCards.Length <= 0)  Error(System.Reflection.MethodInfo.GetCurrentMethod().Name + " > [Reward Cards] must not be empty");
		}

		protected override void OnEnable()
		{
			base.OnEnable();

			// Subscribing here and unsubscribing in OnDisable keeps the handler attached only
			// while the popup is active. The direct call fills the labels at once instead of
			// waiting for the next event.
			Logic.ActionUpdatePayTable += OnUpdatePayTable;

			OnUpdatePayTable();
		}

		protected override void OnDisable()
		{
			base.OnDisable();

			Logic.ActionUpdatePayTable -= OnUpdatePayTable;
		}
		#endregion

		#region Callback
		protected void OnUpdatePayTable()
		{
			for(int i = 0; i < rewardCards.Length; i++)
			{
				// Rows past DisplayPayTable's count keep whatever text they already had.
				if(i >= Logic.DisplayPayTable.Count)break;

				if(rewardCards[i].labels != null)
				{
					for(int p = 0; p < rewardCards[i].labels.Length; p++)
					{
						if(rewardCards[i].labels[p] != null)
						{
							// Every label in row i gets the same text: the localized format for
							// key SLOT.C0.PayTable.i, with DisplayPayTable[i] as argument {0}. For
							// example, row 2 uses SLOT.C0.PayTable.2.
							rewardCards[i].labels[p].text = string.Format(LocalizationSystem.Instance.Localize("SLOT.C0.PayTable." + i), Logic.DisplayPayTable[i]);
						}
					}
				}
			}
		}
		#endregion
	}
}
