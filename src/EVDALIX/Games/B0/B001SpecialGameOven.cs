/*
 * Adds the oven presentation to the finish target. Awake resets it so every result child is hidden
 * and the button light is lit, and a stop click turns the light off. OnFinish picks a result clip
 * from the grade, plays the finish clip and starts ShowReulst. ShowReulst waits for that clip to
 * end, then plays the result clip and shows the multiplier.
 */
using UnityEngine;
using System.Collections;
using EVDALIX.UI;
using EVDALIX.Tools;
using EVDALIX.ELTATEC;

namespace EVDALIX.Games.B0
{
	[AddComponentMenu("EVDALIX/SLOTS/B0/B001/SpecialGame Oven")]
	public class B001SpecialGameOven : SlotSpecialGameFinishTarget
	{
		/* < Serialize Field > */
		[SerializeField]
		protected GameObject finalResult;
		[SerializeField]
		protected GameObject buttonLight;
		/* ------------------ */


		#region MonoBehaviour Event
		protected override void Awake()
		{
			base.Awake();
			
			this.Reset();
		}
		#endregion // MonoBehaviour Event


		#region Overrided
		public override void Reset()
		{
			base.Reset();

			for(int count = 0; count < finalResult.transform.childCount; count++)
			{
				CommonTools.SetActive(finalResult.transform.GetChild(count), false);
			}
			
			CommonTools.SetActive(buttonLight, true);
		}
		
		public override void OnClickStop()
		{
			base.OnClickStop();
			
			CommonTools.SetActive(buttonLight, false);
		}
		
		public override float OnFinish(int finishMultiple)
		{
			base.OnFinish(finishMultiple);

			string baseClipName = "SPECIALGAME.Result.";
			switch(result)
			{
			case Result.Perfect:
				baseClipName += "Perfect";
				break;
				
			case Result.Good:
				baseClipName += "Good";
				break;

			default:
				// Bad has two clips, chosen by whether the gauge stopped in the zone named
				// Bad-Rare.
				if(finishGauge.CollisionObjName == "Bad-Rare")
				{
					baseClipName += "Bad1";
				}
				else
				{
					baseClipName += "Bad2";
				}
				break;
			}
			
			finish.Play(finishClipName);
				
			// 진행되는 Script 와 연출을 맞추기 위한(연출이 마무리 된 후에 CS 가 Return 함) Delay.
			float delay = finish.GetClip(finishClipName).length;

			StartCoroutine(ShowReulst(finishMultiple, baseClipName));
			
			// The caller waits for both clips in turn, so a 1.5 second finish clip and a 2 second
			// result clip return 3.5.
			return delay + finalResult.GetComponent<Animation>().GetClip(baseClipName).length;
		}
		#endregion // Overrided
		
		
		#region Method
		protected IEnumerator ShowReulst(int finishMultiple, string clipName)
		{
			while(finish.IsPlaying(finishClipName) == true)
			{
				yield return null;
			}
	
			finalResult.GetComponent<Animation>().Play(clipName);
			
			multiple.text = string.Format("X{0}", finishMultiple);
		}
		#endregion // Method
	}
}
