/*
 * A reel symbol that can show its win through a GAF movie and run cascade effects. When a movie is
 * assigned, the win status plays it instead of the base win display and puts the Animator in
 * "eHide"; the other statuses switch the movie off. ApplyCascadeAnimation either plays a keyed
 * reel animation looked up from the running FTSlotMachine, or, for "COIN", the "eCoin" animator
 * state plus a one-second timer. Either path ends by incrementing the reel set's
 * cascadeAnimationFinishedCounter and calling OnCascadeAnimationFinished. Each handler detaches
 * itself using the shared reelAnimation field.
 */
using UnityEngine;
using GAF.Core;
using Genesis.Presentation.Reels;
using System;
using EVDALIX.UI;
using Genesis.Audio;
using EVDALIX.Games;
using EVDALIX.Games.I0;
using System.Collections;

namespace Genesis.Presentation.Symbols.Flexible
{
	public class FTSymbol : FlexibleSymbol
	{
		[SerializeField]
		protected GAFMovieClip WinMovie;

		[SerializeField]
		protected Animator SymbolAnimatorCtl;

		protected override void SetAnimatorStatus( FlexibleSymbol.E_Status status )
		{
			// The branch depends on the symbol's current M_Status, not on the status argument.
			if ( null != WinMovie && E_Status.eWin == M_Status )
			{
				SetWin();
				PlayAnimatorStatus( "eHide" );
			}
			else
			{
				base.SetAnimatorStatus (status);
			}
		}

		Genesis.Presentation.ReelAimationSet.FTReelAimation reelAnimation;

		public void ApplyCascadeAnimation(string key, int symbolIdx)
		{
			if(key != "COIN"){
                // The game singleton must be an FTSlotMachine; each call overwrites reelAnimation,
                // which is the object the handlers later detach from.
                reelAnimation = ((EVDALIX.Games.I0.FTSlotMachine) EVDALIX.UI.UIBaseLayout<EVDALIX.Games.GameMain>.Instance).AnimationSetGenerator.GetFTReelAimationByKey(key);
                reelAnimation.OnFTAnimationComplete += OnCascadeAnimationCompleted;
				reelAnimation.OnFTSymbolHide += SymbolHideCallBack;
                reelAnimation.Play(symbolIdx);
				PlayAudio ("Replace");
			}else{
				if (null != SymbolAnimatorCtl)
                    SymbolAnimatorCtl.Play("eCoin", 0, 0.0f);
				// A fixed one-second wait stands in for an animation-complete event on the coin
				// path.
				StartCoroutine(OnCoinCascadeAnimationCompleted());
				
				PlayAudio ("Coin");
			}
		}

		void SymbolHideCallBack(object sender, EventArgs e)
		{
			reelAnimation.OnFTSymbolHide -= SymbolHideCallBack;
			Hide ();
		}

		void PlayAudio(string AudioName)
		{
			AudioManager audioMan = AudioManager.Get();
			if ( null != audioMan )
			{
				// Skipping a clip that is already playing gives one sound when many symbols
				// cascade together.
				if ( !audioMan.IsPlaying(AudioName) )
				{
					audioMan.Play(AudioName);
				}
			}
		}
		public IEnumerator OnCoinCascadeAnimationCompleted()
		{
			yield return new WaitForSeconds (1);
			PlayAudio ("Cascade");
			((FTScrollingReelSet)EVDALIX.Games.I0.SlotMachine.ms_oInstance.ReelPlayer.Reels).cascadeAnimationFinishedCounter++;
			((FTScrollingReelSet)EVDALIX.Games.I0.SlotMachine.ms_oInstance.ReelPlayer.Reels).OnCascadeAnimationFinished();
		}
		public void OnCascadeAnimationCompleted(object sender, EventArgs e)
		{
			reelAnimation.OnFTAnimationComplete -= OnCascadeAnimationCompleted;
			PlayAudio ("Cascade");
			((FTScrollingReelSet)EVDALIX.Games.I0.SlotMachine.ms_oInstance.ReelPlayer.Reels).cascadeAnimationFinishedCounter++;
			((FTScrollingReelSet)EVDALIX.Games.I0.SlotMachine.ms_oInstance.ReelPlayer.Reels).OnCascadeAnimationFinished();
		}

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void SetNormal()
		{
			base.SetNormal();

			// Switches the win movie off whenever the symbol leaves the win state.
			SetMovieActive( WinMovie, false );
		}

		protected override void SetBlur()
		{
			base.SetBlur();

			SetMovieActive( WinMovie, false );
		}

		protected override void SetLose()
		{
			base.SetLose();

			SetMovieActive( WinMovie, false );
		}

		protected override void SetWin()
		{
			if ( null != WinMovie )
			{
				bool bReturn = PlayMovieClip( WinMovie, true );
			}
			else
			{
				base.SetWin();
			}
		}

		public override void Stop()
		{
			// Only a winning symbol is stopped; in any other status the call does nothing.
			if (M_Status == E_Status.eWin) {
				if (WinMovie == null) {
					base.Stop ();
				} else {
					bool bReturn = StopMovieClip (WinMovie);
				}
			}
		}
		public bool wasAnticipated = false;
	}
}
