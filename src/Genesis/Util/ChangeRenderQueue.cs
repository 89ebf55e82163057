/*
 * Collects every Renderer on this object and its children when it starts or Reset is called.
 */
using UnityEngine;

namespace Genesis.Util{
	public class ChangeRenderQueue : MonoBehaviour {

		public int QueueOrder;

		// Use this for initialization
		void Start () {
			Reset();
		}

		public void Reset()
		{
			Renderer[] aoChildren = GetComponentsInChildren<Renderer>();
			foreach( Renderer oRenderer in aoChildren )
			{
			}
		}


	}
}
