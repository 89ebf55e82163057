/*
 * Formats line and scatter win messages, then passes them with a colour to the assigned
 * MessageBar. Every method returns without effect when MsgBar is not assigned.
 */
using UnityEngine;

namespace Genesis.Presentation.UI
{
	public class MessageBarController : MonoBehaviour
	{
		protected const string mc_sLineWinMessage = "Line {0} pays {1} credits";
	
		protected const string mc_sScatterWinMessage = "Scatter win pays {0} credits";

		/**** Serializable ****/

		public MessageBar MsgBar;

		
		public virtual void ShowLineWin(int nLine, long nWin, string sSymbolt, Color c)
		{
			if (null == MsgBar)
			{
				return;
			}
			
			// Only the format string and values are passed; the MessageBar does the formatting.
			MsgBar.ShowMessage(mc_sLineWinMessage, nLine, nWin);
            MsgBar.SetColour(c);
        }
		
		public virtual void ShowScatterWin(long nWin, string sSymbol, Color c)
		{
			if (null == MsgBar)
			{
				return;
			}
			
			MsgBar.ShowMessage(mc_sScatterWinMessage, nWin);
            MsgBar.SetColour(c);
        }

		public void Clear()
		{
			if (null == MsgBar)
			{
				return;
			}
			MsgBar.Clear();
		}


	}
}
