/*
 * Sweeps a marker back and forth along local x between -360 and 360 at speed units per second
 * while Run is set, and records the name of the grade zone it is in.
 */
using UnityEngine;
using EVDALIX.UI;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B002/SpecialGame Finish AimPoint")]
	public class B002SpecialGameFinishAimPoint : UIBaseWidget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected float speed = 3.0f;
		/* ------------------ */
		
		
		protected bool left = true;
		
		
		/* < Property > */
		public bool Run { get; set; }
		
		public string CollisionObjName { get; set; }
		/* ------------ */
		
		
		#region Public Method
		public void Reset()
		{
			Run = false;
			left = true;
			CollisionObjName = null;
			
			// Starts at the right edge, heading left.
			transform.localPosition = new Vector3(360.0f, transform.localPosition.y, transform.localPosition.z);
		}
		#endregion // Public Method


		#region MonoBehaviour Event
		protected virtual void Update()
		{
			if(Run)
			{
				// Bounds are checked before moving, so the marker can pass ±360 by up to one
				// frame's step before it turns back.
				if(transform.localPosition.x <= -360.0f)
				{
					left = false;
				}
				else if(transform.localPosition.x >= 360.0f)
				{
					left = true;
				}
				
				transform.Translate((left? Vector3.left : Vector3.right) * Time.deltaTime * speed);
			}
		}
		#endregion // MonoBehaviour Event
		
		
		#region Collider Event
		protected void OnTriggerEnter(Collider grade)
		{
			CollisionObjName = grade.name;
		}
		
		// Leaving the zone last entered leaves no grade, so a stop outside every zone counts as Bad.
		protected void OnTriggerExit(Collider grade)
		{
			if(CollisionObjName == grade.name)
			{
				CollisionObjName = null;
			}
		}
		#endregion // Collider Event
	}
}
