 using UnityEngine;
using System.Collections.Generic;
using Genesis.Demo;

using UnityEngine.UI;
using Genesis.Util;

namespace Genesis.Demo
{
	public partial class DemoButton : Button {
		
		/// <summary>
		/// Set by DemoController.Start; null until then.
		/// </summary>
		protected DemoController m_oController					= null;							/**< Controller handling all button actions */

		public List<StringListAdapter> SymbolMatrix;

		public void SetController(DemoController cntrl)
		{
			m_oController = cntrl;
		}
		
		//Unity start
		override protected void Start()
		{
			//Let the unity button do its thang
			base.Start();

			//register yourself to my event callback
			onClick.AddListener( ClickEvent );

		}
		
		/// <summary>
		/// Removes the listener added in Start so the handler is not kept after destruction.
		/// </summary>
		protected override void OnDestroy()
		{
			//remove listening for the event
			onClick.RemoveListener( ClickEvent );
			
			//let unity button do it's things
			base.OnDestroy ();
		}

		/// <summary>
		/// Hands this button's symbol matrix (one list of symbols per reel) to the controller as
		/// the gaff of the next spin.
		/// </summary>
		private void ClickEvent()
		{
			if( null == m_oController )
			{
				return;
			}

			List< List< string > > llsGaff = new List< List< string > >();
			foreach( StringListAdapter oReel in SymbolMatrix )
			{
				llsGaff.Add( new List< string >( oReel.List ) );
			}
			m_oController.SetActiveGaff( llsGaff );
		}

	}
}
