/*
 * Shows the feature-selection panel through its Animator and forwards one pick to the slot
 * machine. Only OpenSelector sets canSelect, and only when an Animator exists; the first
 * OnItemSelected clears it, so later picks are ignored until the panel opens again.
 */
using UnityEngine;

namespace EVDALIX.Games.I0.I014
{
	public class BSDFeatureSelector : UnityEngine.MonoBehaviour
	{
		private BSDSlotMachine M_SlotMachine
		{
			get
			{
				return BSDSlotMachine.ms_oInstance as BSDSlotMachine;
			}
		}

		private Animator FeatureSelector;
		private bool canSelect = false;

		private void Start()
		{
			FeatureSelector = gameObject.GetComponent<Animator>();
			Rest();
		}

		public void Rest()
		{
			if (FeatureSelector != null)
			{
				FeatureSelector.Play("eHide");
			}
		}

		public void OpenSelector()
		{
			if (FeatureSelector != null)
			{
				FeatureSelector.Play("eOpen");
				canSelect = true;
			}
		}

		public void OnItemSelected(GameObject go)
		{
			if (!canSelect)
			{
				return;
			}
			canSelect = false;
			if (M_SlotMachine != null)
			{
				// The clicked object's name is the choice sent, and the state played is that name
				// with an e prefix.
				M_SlotMachine.OnSendFeatureRequest(go.name);
			}
			if (FeatureSelector != null)
			{
				FeatureSelector.Play("e"+go.name);
			}
		}

		public void ClosePanel()
		{
			Rest();
			M_SlotMachine.StartBonusFeature();
		}
	}
}
