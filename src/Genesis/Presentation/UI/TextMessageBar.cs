/*
 * Stores a format string, its arguments and a colour, and writes the formatted text and colour to
 * the required Text component in Update.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Genesis.Presentation.UI
{
	/// <summary>
	/// Summary description for TextMessageBar.
	/// </summary>
	[RequireComponent(typeof (Text))]
	public class TextMessageBar : MessageBar
	{
		// the attached Text 
		private Text m_oText;
		
		private Color m_oColour;
		
		private string m_sCurrentMessage;
		
		private object[] m_aoParams;

		/// <summary>
		/// Set true in Awake, Clear and SetColour, and nothing here sets it false, so Update
		/// rewrites the text every frame.
		/// </summary>
		private bool m_bUpdate;

		private void Awake()
		{
			m_oText				= gameObject.GetComponent (typeof (Text)) as Text;
			m_sCurrentMessage	= string.Empty;
			m_aoParams			= null;
			m_oColour			= Color.white;
			m_bUpdate = true;
		}

		/// <summary>
		/// Only stores the values; the text changes on the next Update.
		/// </summary>
		public override void ShowMessage(string sString, params object[] paremeters)
		{
			m_sCurrentMessage	= sString;
			m_aoParams			= paremeters;
			
		}
	
		public override void Clear()
		{
			// The stored arguments are kept, but an empty format string still formats to an empty
			// string.
			m_sCurrentMessage	= string.Empty;
			m_oColour			= Color.white;
			m_bUpdate = true;
		}

		public override void SetColour(Color c)
		{
			m_oColour			= c;
			m_bUpdate = true;
		}

		private void Update()
		{
			if (!m_bUpdate)
			{
				return;
			}
			// string.Format throws on a null argument array, so an empty one is used instead.
			if (null == m_aoParams)
			{
				m_aoParams = new object[0];
			}
			
			// A placeholder with no matching argument, such as {1} with a single value, makes
			// string.Format throw a FormatException.
			m_oText.text = string.Format(m_sCurrentMessage, m_aoParams);
			
			m_oText.color = m_oColour;
		}
	}
}
