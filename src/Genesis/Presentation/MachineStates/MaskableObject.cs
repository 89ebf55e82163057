using UnityEngine;

namespace Genesis.Presentation.MachineStates
{
	/// <summary>
	/// Marks an object that the reel masks hide: its renderers draw after the masks' depth pass.
	/// </summary>
	public class MaskableObject : MonoBehaviour
	{
		/// <summary>
		/// Render queue of masked objects, just after the masks (geometry queue + 20).
		/// </summary>
		public const int MaskedQueue = 2020;

		void Start()
		{
			Reset();
		}

		/// <summary>
		/// Applies the masked queue to every renderer under this object again, e.g. after its
		/// material was replaced.
		/// </summary>
		public void Reset()
		{
			Renderer[] aoChildren = GetComponentsInChildren<Renderer>(true);
			foreach( Renderer oRenderer in aoChildren )
			{
				if( null != oRenderer.sharedMaterial )
				{
					oRenderer.sharedMaterial.renderQueue = MaskedQueue;
				}
			}
		}
	}
}
