 /*
  * An NGUI button that stores a demo controller and a serialized per-reel symbol matrix;
  * SetController replaces any inspector-assigned controller.
  */
 using UnityEngine;
using System.Collections.Generic;
using Genesis.Demo;
using Genesis.Util;

using UnityEngine.UI;


namespace Genesis.Demo.NGUI {
	public class NGUIDemoButton : UIButton {
		
		[SerializeField] NGUIDemoController Controller;
		
		[SerializeField] List<StringListAdapter> SymbolMatrix;
		
		public void SetController(NGUIDemoController cntrl)
		{
			Controller = cntrl;
		}	
	}
}
