/*
 * Forwards enable and visibility changes to ObjectToggle entries, chosen by their position in
 * insertion order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Genesis.Presentation
{
	public class MultiObjectSwitch: MonoBehaviour
	{
		/// <summary>
		/// Created by the first AddDisplayItem call.
		/// </summary>
		private List<ObjectToggle> DisplayObjects = null;
		
		public void AddDisplayItem(ObjectToggle t)
		{
			if(null == DisplayObjects)
			{
				DisplayObjects = new List<ObjectToggle>();
			}
			
			DisplayObjects.Add (t);
		}
		
		public void SetDisplayEnabled(int nIndex, bool bEnable)
		{
			// Indices outside 0..Count-1, and any call before the first AddDisplayItem, are
			// ignored without error.
			if( (null == DisplayObjects) || (nIndex < 0) || (nIndex >= DisplayObjects.Count))
			{
				return;
			}
			
			ObjectToggle itemToggle = DisplayObjects[nIndex];
			itemToggle.ToggleEnabled(bEnable);
		}
		
		public void SetDisplayVisible(int nIndex, bool bVisible)
		{
			if( (null == DisplayObjects) || (nIndex < 0) || (nIndex >= DisplayObjects.Count))
			{
				return;
			}
			
			ObjectToggle itemToggle = DisplayObjects[nIndex];
			itemToggle.ToggleVisible(bVisible);
		}

	}
}
