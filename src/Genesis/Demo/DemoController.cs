using UnityEngine;
using System.Collections.Generic;

namespace Genesis.Demo
{
	/**
	 * Controller class for a basic demo for testing stuff like gaffs
	 * and special symbols.
	 */
	public class DemoController : MonoBehaviour
	{
		private List< List< string > >		m_oActiveGaff		= null;					/**< Holds the game result defined by a gaff for the next spin */

		//Unity start
		virtual protected void Start()
		{
			//get the refs
			DemoButton[] allDemoButtons = gameObject.GetComponentsInChildren<DemoButton>(true);
			// GetComponentsInChildren returns an empty array when none are found, so the loop
			// simply runs zero times.
			if(null == allDemoButtons )
			{
				return;
			}

			//register yourself as the controller for each
			foreach(DemoButton a in allDemoButtons )
			{
				// Inactive children are included by the true argument, so hidden panels' buttons
				// also get the controller.
				a.SetController(this);
			}
		}

		/**
		 * Sets the active gaff
		 * \param llsGaff List of positions with a single string symbol per position
		 */
		public void SetActiveGaff( List< List< string > > llsGaff )			{ m_oActiveGaff = llsGaff; }
		
		/**
		 * Removes and returns the currently active gaff
		 * \return List of positions with a single string symbol per position
		 */
		public List< List< string > > RemoveActiveGaff()
		{
			//Store
			List< List< string > >		llsTemp = m_oActiveGaff;
			// Cleared on read so a gaff applies to one spin only.
			m_oActiveGaff = null;
			return llsTemp;
		}
	}
}
