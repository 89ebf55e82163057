using UnityEngine;

namespace Genesis.Presentation.UI
{
	/// <summary>
	/// Summary description for MessageBar.
	/// </summary>
	public abstract class MessageBar : MonoBehaviour
	{
		//Abstract calls to show specific messages
		public abstract void ShowMessage(string sString, params object[] paremeters); 
		
		/// <summary>
		/// Colour is set apart from the text, so callers set it after ShowMessage.
		/// </summary>
		public abstract void Clear();

		public abstract void SetColour(Color c);		
	}
}
