/*
 * Empty hooks that the pay table calls when this page is shown or hidden.
 */
using EVDALIX.UI;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I000/PayTable Page")]
	public class SlotPayTablePage : UIBaseWidget
	{
		public virtual void OnActivate()
		{
		}

		public virtual void OnDeactivate()
		{
		}
	}
}
