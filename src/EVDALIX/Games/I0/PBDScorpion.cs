/*
 * Drives a clickable scorpion that appears at random intervals in a four-step rotation of
 * animation states and explodes when clicked. A coroutine chain waits, plays the current state
 * from AnimStateName with the appear sound, then schedules itself with the next index. A click
 * freezes the animation, plays the bomb on the Bomb layer and, after a short delay, hides the
 * scorpion and restarts the chain from the state after the one shown.
 */
using Genesis.M4.BusinessLogic;
using Genesis.Audio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	public class PBDScorpion : MonoBehaviour
	{
		[SerializeField]
		private Animator Anim;
		
		[SerializeField]
		private string[] AnimStateName;

		void Start()
		{
			Random.seed = System.Guid.NewGuid ().GetHashCode ();
			Coroutine scorpionprefab = StartCoroutine (playScorpion (1));
		}

		public void clickScorpion(){
			AudioManager audioCtrlr = Genesis.Audio.AudioManager.Get();
			if(null != audioCtrlr)
			{
				if(audioCtrlr.IsPlaying("scorpionAppear")){
					audioCtrlr.StopSound("scorpionAppear");
				}
				if (!audioCtrlr.IsPlaying("scorpionBomb"))
					audioCtrlr.Play("scorpionBomb");
			}
			// Maps the layer-0 state shown now to the 1-based index to play next; any unmatched
			// state restarts the rotation at 1.
			int nCurNumber;
			if(Anim.GetCurrentAnimatorStateInfo(0).IsName("SropionPatch_1")){
				nCurNumber = 2;
			}else if(Anim.GetCurrentAnimatorStateInfo(0).IsName("SropionPatch_2")){
				nCurNumber = 3;
			}else if(Anim.GetCurrentAnimatorStateInfo(0).IsName("SropionPatch_3")){
				nCurNumber = 4;
			}else{
				nCurNumber = 1;
			}

			Anim.SetFloat("speed",0f);

			// While layer 1 is already in SropionBomb, further clicks only replay the sounds and
			// do not start a second hide.
			if( !Anim.GetCurrentAnimatorStateInfo(1).IsName("SropionBomb")){

				Anim.Play("SropionBomb",Anim.GetLayerIndex("Bomb"),0);
				Coroutine scorpionprefabHide = StartCoroutine (hideScorpion (nCurNumber));
			
			}
		}
		
		IEnumerator hideScorpion(int nextState){
			yield return new WaitForSeconds (0.44f);
			Anim.Play("eHide",0,0);
			// Cancels the waiting appearance chain so only the chain started on the next line
			// runs.
			StopAllCoroutines();
			Coroutine scorpionprefab = StartCoroutine (playScorpion (nextState));
		}
		
		IEnumerator playScorpion(int nextState)
		{	
			// The total wait is 12.5 to 23.5 seconds.
			float addTime = Random.Range (7f, 18f);
			yield return new WaitForSeconds (5.5f + addTime);
			// nextState runs from 1 to 4, so AnimStateName needs at least four entries.
			Anim.Play(AnimStateName[nextState - 1],0,0);
			Anim.SetFloat("speed",1f);
			AudioManager audioCtrlr = Genesis.Audio.AudioManager.Get();
			if(null != audioCtrlr)
			{
				if(audioCtrlr.IsPlaying("scorpionAppear")){
					audioCtrlr.StopSound("scorpionAppear");
				}
				audioCtrlr.Play("scorpionAppear");
			}				
			// Cycles 1, 2, 3, 4, then back to 1.
			nextState++;
			if(nextState > 4){
				nextState = 1;
			}
			Coroutine scorpionprefab = StartCoroutine (playScorpion (nextState));
			
		}
	}
}
