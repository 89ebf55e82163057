/*
 * Debug widget that can show a text message on screen for three seconds; its input field and enter
 * button are hidden on Awake through Reset.
 */
using unity = UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EVDALIX;
using EVDALIX.Tools;
using EVDALIX.UI;
using EVDALIX.ELTATEC;
using EVDALIX.Games;

////////////////////////////////////////////////////
// SlotDebug

namespace EVDALIX.Games.G0
{
	////////////////////////////////////////////////////
	// SlotDebug
	
	[unity.AddComponentMenu("EVDALIX/SLOTS/G0/G000/Debug")]
	public class SlotDebug : UIBaseWidget
	{
		#region Variables
		
		// Widgets : Debug
		[unity.SerializeField]
		protected UILabel message;
		[unity.SerializeField]
		protected UIInput input;
		[unity.SerializeField]
		protected UIButton enter;
		
		#endregion
		
		#region Tool Methods
		
		protected SlotGRC Server { get { return UIBaseLayout<SlotGRC>.Instance; } }
		
		#endregion
		
		#region Interface Methods
		
		/* Reset */
		public void Reset() 
		{
			CommonTools.SetActive(input, false);
			CommonTools.SetActive(enter, false);
		}
		
		/* Unity Event Handlers */
		#region Unity Event Handlers
		
		protected override void Awake()
		{
			base.Awake();
			
			// Hides the input controls as soon as the widget loads.
			Reset();
		}
		
		#endregion
		
		/* Show the debug message */
		public void ShowDebugMsg(string msg)
		{
			// Each call starts its own coroutine, which clears the label text three seconds later.
			StartCoroutine(OnShowDebugMsg(msg));
		}
		protected IEnumerator OnShowDebugMsg(string msg)
		{
			// With no message label nothing happens; otherwise the text is cleared after the wait,
			// but the label stays active.
			if(null != message)
			{				
				// Show Message
				CommonTools.SetActive(message, true);
				message.text = msg;
				
				// Wait Secs
				yield return new unity.WaitForSeconds(3f);
				
				// Exit
				message.text = string.Empty;
			}
		}
		
		#endregion
	}
}
