/*
 * Raises its public OnExit handler, with itself as sender and empty args, each time the animator
 * leaves the state this behaviour is attached to.
 */
using System;
using UnityEngine;
namespace EVDALIX.Games.I0
{
	public class LPLIntroLogoStateBehaviour : StateMachineBehaviour
	{
		public EventHandler<EventArgs> OnExit;

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit(animator, stateInfo, layerIndex);
			EventHandler<EventArgs> onExit = OnExit;
			if (onExit != null)
			{
				OnExit(this, EventArgs.Empty);
			}
		}
	}
}
