/*
 * Hides or shows a slot UI panel, playing its "UI.Open" clip only when the panel goes from hidden
 * to shown.
 */
using UnityEngine;
using EVDALIX.Tools;

namespace EVDALIX.Games.A0
{
	[AddComponentMenu("EVDALIX/SLOTS/A0/A000/UI")]
	public class SlotUI : UI.UIBaseWidget
	{
		#region UI Funtions
		[SerializeField] protected Animation showingFx;

		public void Reset()
		{
			CommonTools.SetActive( gameObject, false );
		}
		
		public void Show(bool show)
		{
			// Returning when the state already matches keeps the open clip from restarting on
			// repeated Show(true) calls.
			if (show == gameObject.activeSelf)
				return;
			
			CommonTools.SetActive( gameObject, show );
			if (true == show)
			{
				if( showingFx != null )
					showingFx.Play("UI.Open");
			}	
		}
		#endregion
	}
}
