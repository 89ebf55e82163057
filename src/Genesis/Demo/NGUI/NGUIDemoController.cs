using UnityEngine;
using System.Collections.Generic;
using EVDALIX.Popup;

namespace Genesis.Demo.NGUI {
	/**
	 * Controller class for a basic demo for testing stuff like gaffs
	 * and special symbols.
	 */
	public class NGUIDemoController : PopupBase
	{

		//----------------------------------------------
		[SerializeField] EVDALIX.Games.I0.SlotUI m_MachineUI;

		//----------------------------------------------
		private List< List< string > >		m_oActiveGaff		= null;					/**< Holds the game result defined by a gaff for the next spin */

		//Unity start
		protected override void Awake()
		{
			// Base PopupBase setup runs before child buttons are linked.
			base.Awake();
		
			//get the refs
			NGUIDemoButtonMessage[] allDemoButtons = gameObject.GetComponentsInChildren<NGUIDemoButtonMessage>(true);
			if(null == allDemoButtons )
			{
				return;
			}

			//register yourself as the controller for each
			foreach( NGUIDemoButtonMessage a in allDemoButtons )
			{
				// Inactive child buttons are included and linked as well.
				a.SetController( this );
			}
		}

		//----------------------------------------------
		public void Reset()
		{
			gameObject.SetActive( false );
		}

		//----------------------------------------------
		/**
		 * Sets the active gaff
		 * \param llsGaff List of positions with a single string symbol per position
		 */
		public void SetActiveGaff( List< List< string > > llsGaff )	
		{
			// Setting null only clears the gaff; a spin starts only for a non-null gaff with a
			// machine UI assigned.
			m_oActiveGaff = llsGaff;

			if( m_MachineUI != null )
			{
				//Spin right away with the gaff
				if( m_oActiveGaff != null )
					m_MachineUI.OnSpinClicked();
			}

			// The panel is always hidden afterwards, whether or not a spin started.
			Reset();
		}
		
		/**
		 * Removes and returns the currently active gaff
		 * \return List of positions with a single string symbol per position
		 */
		public List< List< string > > RemoveActiveGaff()
		{
			//Store
			List< List< string > >		llsTemp = m_oActiveGaff;
			// Read once per spin; later calls return null until a new gaff is set.
			m_oActiveGaff = null;
			return llsTemp;
		}
	}
}
