/*
 * Plays the background Animator state that matches the slot phase: base game idle, transition to
 * bonus, or bonus idle. Every assignment to M_eStatus runs SetBackground again, even when the
 * value is unchanged, so each setter call asks the Animator to play the matching state.
 */
using UnityEngine;
using System;

namespace EVDALIX.Games.I0.I014
{
	public class BSDBackgroundController : SlotBackgroundController { 

		public EventHandler<System.EventArgs> BackgroundTransitionComplete;

		private Animator backgroundAnimaor;

		private enum E_Status
		{
			eBaseGameIdle,
			eTransitionToBonus,
			BonusGameIdle,
		}

		private E_Status status = E_Status.eBaseGameIdle;
		private E_Status M_eStatus
		{
			get
			{
				return status;
			}
			set
			{
				status = value;
				SetBackground();
			}
		}

		protected override void Start()
		{ 
			backgroundAnimaor = gameObject.GetComponent<Animator>();
			base.Start();
		}

		public override void SetBaseGame()
		{
			M_eStatus =  E_Status.eBaseGameIdle;
		}

		public void SetTransitionToBonus()
		{
			M_eStatus = E_Status.eTransitionToBonus;
		}

		public override void SetBounsGame()
		{
			M_eStatus = E_Status.BonusGameIdle;
		}

		protected override void SetBackground()
		{    
			// Animator state names must equal the enum member names, because each case plays its
			// member's ToString(), for example eTransitionToBonus. Without an Animator this does
			// nothing.
			switch (M_eStatus)
			{
				case E_Status.eBaseGameIdle:
					if (backgroundAnimaor != null) 
					{
						backgroundAnimaor.Play(E_Status.eBaseGameIdle.ToString());
					}
					break;
				case E_Status.eTransitionToBonus:
					if (backgroundAnimaor != null)
					{
						
						backgroundAnimaor.Play(E_Status.eTransitionToBonus.ToString());
					}
					break;
				case E_Status.BonusGameIdle:
					if (backgroundAnimaor != null)
					{
						backgroundAnimaor.Play(E_Status.BonusGameIdle.ToString());
					}
					break;
			}
		}

		private void BackgroundTransitionCompleteCallBack()
		{
			// Raises BackgroundTransitionComplete with empty arguments, but only when a handler is
			// attached.
			if (BackgroundTransitionComplete != null)
			{
				BackgroundTransitionComplete(this, System.EventArgs.Empty);
			}
		}
	}
}
