/*
 * Shows or hides its game object, acting only when the requested state differs from the current
 * one, and plays UI.Open on showingFx, when set, each time it opens.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B000/UI")]
	public class SlotUI : UIBaseWidget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected Animation showingFx;
		/* ------------------ */
		
		
		#region Public Method
		public void Reset()
		{
			gameObject.SetActive(false);
		}
		
		public void Show(bool show)
		{
			if(show != gameObject.activeSelf)
			{
				gameObject.SetActive(show);
				
				if(show == true)
				{
					if(showingFx != null)
					{
						showingFx.Play("UI.Open");
					}
				}
			}
		}
		#endregion // Public Method
	}
}
