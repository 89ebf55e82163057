using System;
using System.Collections.Generic;

namespace Genesis.Util{
	/// <summary>
	/// A list of strings the inspector can show inside another list (one reel of a demo symbol
	/// matrix).
	/// </summary>
	[Serializable]
	public class StringListAdapter {
		public List<string> List = new List<string>();
	}
}
