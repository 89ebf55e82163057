/*
 * Raises OnExit after the base call each time an Animator leaves the state; because it is shared,
 * one instance serves every Animator that uses it.
 */
using System;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[SharedBetweenAnimators]
	public class ToBonuStateBehaviour : StateMachineBehaviour
	{
		public EventHandler<EventArgs> OnExit = null;

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);

			if (OnExit != null)
				OnExit (this, EventArgs.Empty);
		}
	}
}
