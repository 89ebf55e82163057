/*
 * Drives a character's Animator through an integer state plus idle and speech flags. ActionIdle,
 * called repeatedly, turns the alternate idle on once more than three calls have passed, with a
 * one-in-two chance per call. Setting a nonzero state turns that idle back off, while state 0
 * hides speech instead.
 */
using System;
using UnityEngine;

namespace EVDALIX.Games.F001
{
	//-------------------------------------------------------------
	public class JellyBear : LinkedEventBase
	{

		#region #variables
		[SerializeField] Animator animator;

		/// <summary>
		/// Call counter for ActionIdle, cleared only when the alternate idle fires.
		/// </summary>
		byte count;

		#endregion


		//---------------------------------------------------------
		#region #public methods
		public void SetAnimation(int state)
		{
			animator.SetInteger("State", state);
			if(state == 0)
				HideSpeech();
			else
				DefaultIdle();
		}

		public void DefaultIdle()
		{
			animator.SetBool("ActionIdle", false);
		}

		public void ActionIdle()
		{
			++count;
			// From the fourth call on, each call has a 50% chance, since the integer Random.Range
			// excludes its upper bound and returns 0 or 1; the count keeps growing until it fires.
			if(count > 3)
			{
				if(UnityEngine.Random.Range(0, 2) == 0)
				{
					animator.SetBool("ActionIdle", true);
					count = 0;
				}
			}
		}

		public void ShowSpeech()
		{
			animator.SetBool("Speech", true);
		}

		public void HideSpeech()
		{
			animator.SetBool("Speech", false);
		}
		#endregion
	}
}
