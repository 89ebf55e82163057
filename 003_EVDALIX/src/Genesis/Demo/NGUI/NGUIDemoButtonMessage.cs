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

	}

}
