/*
 * Shows one of randomImage at random each time the widget is enabled, after hiding them all. Awake
 * also hides them all, so none shows before the first enable.
 */
using UnityEngine;
using EVDALIX.UI;
using EVDALIX.Tools;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B002/Random Button Image")]
	public class B002RandomButtonImage : UIBaseWidget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected GameObject [] randomImage;
		/* ------------------ */
		
		
		#region MonoBehaviour Event
		protected override void Awake()
		{
			base.Awake();
			
			Reset();
		}
		#endregion // MonoBehaviour Event
		
		
		#region Method
		protected void Reset()
		{
			for(int count = 0; count < randomImage.Length; count++)
			{
				CommonTools.SetActive(randomImage[count], false);
			}
		}
		#endregion // Method
		
		
		#region MonoBehaviour Event
		protected void OnEnable()
		{
			Reset();
			
			// The integer Random.Range excludes its upper bound, so every element can be picked.
			CommonTools.SetActive(randomImage[Random.Range(0, randomImage.Length)], true);
		}
		#endregion // MonoBehaviour Event
	}
}
