 using UnityEngine;
using System.Collections.Generic;
using Genesis.Demo;
using Genesis.Util;

using UnityEngine.UI;

namespace Genesis.Demo.NGUI {
	/// <summary>
	/// Receives its controller from NGUIDemoController.Awake.
	/// </summary>
	public class NGUIDemoButtonMessage : UIButtonMessage {

		[SerializeField] protected NGUIDemoController Controller;

		[SerializeField] List<StringListAdapter> SymbolMatrix;

		//----------------------------------------------------
		public void SetController(NGUIDemoController cntrl)
		{
			Controller = cntrl;
		}

		//----------------------------------------------------
		/// <summary>
		/// Hands this button's symbol matrix (one list of symbols per reel) to the controller as
		/// the gaff of the next spin.
		/// </summary>
		protected virtual void ClickEvent()
		{
			if( null == Controller )
			{
				return;
			}

			List< List< string > > llsGaff = new List< List< string > >();
			foreach( StringListAdapter oReel in SymbolMatrix )
			{
				llsGaff.Add( new List< string >( oReel.List ) );
			}
			Controller.SetActiveGaff( llsGaff );
		}

	}

}
