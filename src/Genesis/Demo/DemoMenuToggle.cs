using UnityEngine;

namespace Genesis.Demo
{
	/**
	 * Toggle for demo options panel
	 */
	public class DemoMenuToggle : MonoBehaviour
	{
		/// <summary>
		/// May be null; Update then does nothing.
		/// </summary>
		public GameObject		DemoPanel;				/**< The panel to handle as the demo menu */
	
		private bool			m_bActive		= false;	/**< The toggle state */

		void Awake()
		{
			// Panel begins hidden, matching m_bActive starting false.
			if( null != DemoPanel )
				DemoPanel.SetActive( false );
		}

		void Update()
		{
			//Need a menu panel
			if( null == DemoPanel )
				return;

			//Was the key pressed this frame?
			if( Input.GetKeyDown( KeyCode.BackQuote ) )
			{
				//Toggle object
				m_bActive = !m_bActive;

				//Change visibility
				if( null != DemoPanel )
					DemoPanel.SetActive( m_bActive );
			}
		}
	}
}
