/*
 * Exposes the five Animator state callbacks as public EventHandler fields, so other code can react
 * to a state's enter, update, exit, root-motion and IK moments without subclassing. Each override
 * calls the base first. It then raises its handler with this behaviour as the sender and empty
 * arguments, and skips the call when nothing is subscribed.
 */
using System;
using UnityEngine;

namespace EVDALIX.Games.I0
{
	public class GenericStateBehaviour : StateMachineBehaviour
	{

		#region StateMachineBehaviour implementation
		/// <summary>
		/// These are plain delegate fields, not events. Any holder can invoke or replace them, and
		/// assigning with = drops all earlier subscribers.
		/// </summary>
		public System.EventHandler<EventArgs> OnExit;
		public System.EventHandler<EventArgs> OnEnter;
		public System.EventHandler<EventArgs> OnUpdate;
		public System.EventHandler<EventArgs> OnMove;
		public System.EventHandler<EventArgs> OnIK;

		public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter (animator, stateInfo,layerIndex);

			if (OnEnter != null) {
				OnEnter (this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Runs on every frame the state is active, so handlers here should stay cheap.
		/// </summary>
		public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateUpdate (animator, stateInfo,layerIndex);

			if(OnUpdate != null)
			{
				OnUpdate (this, EventArgs.Empty);
			}
		}

		public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateExit (animator, stateInfo, layerIndex);
			if (OnExit != null) {
				OnExit (this, EventArgs.Empty);
			}
		}

		public override void OnStateMove (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateMove (animator,stateInfo,layerIndex);

			if (OnMove != null) {
				OnMove (this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Unity calls this only for layers with IK Pass enabled.
		/// </summary>
		public override void OnStateIK (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateIK (animator, stateInfo,layerIndex);

			if (OnIK != null) {
				OnIK (this, EventArgs.Empty);
			}
		}
		#endregion
	}
}
