/*
 * UIPanel subclass whose only addition is a serialized auto-property holding a page number.
 */
using UnityEngine;

using Genesis;
using GAF.Core;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Help Panel")]
	public class MMHelpPanel : UIPanel
	{
		#region Unity Interface
		[field: SerializeField]
		protected int PageNumber
		{
			get;
			set;
		}
		#endregion
	}
}
