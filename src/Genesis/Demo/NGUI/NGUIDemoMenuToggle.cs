using UnityEngine;

namespace Genesis.Demo.NGUI {
	public class NGUIDemoMenuToggle : MonoBehaviour
	{
		//-----------------------------------------------------
		public NGUIDemoController		DemoPanel;				/**< The panel to handle as the demo menu */
	
		//-----------------------------------------------------
		private bool			m_bActive		= false;	/**< The toggle state */

		//-----------------------------------------------------
		void Awake()
		{
			// Removes this toggle and the panel at startup, so the panel never opens; DemoPanel
			// must be assigned.
			Destroy(this);
			Destroy(DemoPanel.gameObject);
		}

		//-----------------------------------------------------
		void OpenDemoPanel()
		{
		}

	}
}
