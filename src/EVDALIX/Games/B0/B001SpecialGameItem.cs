/*
 * Forwards a slicing event from this widget to eventReceiver as a Cutting message, which is
 * ignored without error when the receiver has no such method.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.ELTATEC;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B001/SpecialGame Item")]
	public class B001SpecialGameItem : UIBaseWidget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected GameObject eventReceiver;
		/* ------------------ */
		
		
		#region UI Event
		void OnSpriteSliced(object message)
		{
			eventReceiver.SendMessage("Cutting", SendMessageOptions.DontRequireReceiver);
		}
		#endregion // UI Event
	}
}
