/*
 * Places a blood widget at a local position when initialized, and destroys its own game object on
 * request.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B002/SpecialGame Blood")]
	public class B002SpecialGameBlood : UIBaseWidget
	{
		#region External Event
		public void Initialize(Vector3 pos)
		{
			transform.localPosition = pos;
		}
		
		public void Destroy()
		{
			UnityEngine.Object.Destroy(gameObject);
		}
		#endregion // External Event
	}
}
