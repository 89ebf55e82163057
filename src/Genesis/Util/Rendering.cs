using UnityEngine;

namespace Genesis.Util{
	public static class Rendering {

		/// <summary>
		/// Switches every renderer on the object and under it; inactive children are reached only
		/// when bIncludeInactive is set.
		/// </summary>
		public static void ToggleAllRenderers(GameObject obj, bool bEnabled, bool bIncludeInactive)
		{
			if( null == obj )
			{
				return;
			}

			Renderer[] aoRenderers = obj.GetComponentsInChildren<Renderer>(bIncludeInactive);
			foreach( Renderer oRenderer in aoRenderers )
			{
				oRenderer.enabled = bEnabled;
			}
		}
	}
}
