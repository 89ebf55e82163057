/*
 * Stop behaviour for anticipating reels. On Enter it switches the background and starts the light
 * or bird animation chosen by its stat. On Exit it freezes the light show for the end reel, or
 * stops it and bursts in a strip symbol for a middle reel.
 */
using Genesis.Presentation.Symbols;
using UnityEngine;
using Genesis.Audio;
using Genesis.Presentation.State.Behaviours;
using EVDALIX.Games.I0.I016;
using EVDALIX.Logic;

namespace Genesis.Presentation.Reels.Behaviours
{
	public class Bit8AnticipationBehaviour : StopBehaviour
	{
		public enum EAnticipateStat{
			firstReel=0, midReel, endReel
		}
		
		[HideInInspector]
		public bool ImmediateIdleState = false;
		
		Bit8BackgroundController BGController;
		Bit8AniticipationController AniController;
		int handleID;
		EAnticipateStat antiStat;
		
		/// <summary>
		/// Sets only the stat and the background, leaving the animation controller and reel index
		/// as they were.
		/// </summary>
		public void setAntiStat(EAnticipateStat fixStat, Bit8BackgroundController bg = null)
		{
			this.antiStat = fixStat;
			this.BGController = bg;
		}
		
		public void setAntiStat(EAnticipateStat fixStat, Bit8BackgroundController bg, int reelId, Bit8AniticipationController aniControl)
		{
			this.antiStat = fixStat;
			this.BGController = bg;
			this.AniController = aniControl;
			this.handleID = reelId;
		}
		protected override void Enter( ReelState<Symbol> e )
		{
			base.Enter( e );
			// Without a background controller nothing plays on Enter, but Exit still runs its
			// switch.
			if(BGController != null)
			{
				switch(antiStat)
				{
				case EAnticipateStat.firstReel:
					BGController.handleDisplayList(4, 0);
					AniController.Play(0);
					break;
				case EAnticipateStat.midReel:
					BGController.handleDisplayList(0, 0);
					AniController.Play(1);
					break;
				case EAnticipateStat.endReel:
					BGController.handleBG(EAnticipateStat.endReel);
					AniController.Play(1);
					break;
				}
			}
		}
		
		protected override void Exit( ReelState<Symbol> e )
		{
			base.Exit( e );
			
			switch(antiStat)
			{
			case EAnticipateStat.endReel:
				AniController.handleAnti("anticipation_Hit01", true);
				break;
			case EAnticipateStat.midReel:
				AniController.stopAnimation("BirdAni");
				ReelSetData data = ReelSetData.AllByKey[ "ReelStripBaseGame" ];
				
				// The reel index given to setAntiStat selects the strip position, and a negative
				// result skips the burst.
				int indexOfSymbolInReelStrip = IndexOfSymbolInReelStrip( handleID, data );
				if( indexOfSymbolInReelStrip >= 0 )
				{
					Reel reel = Owner as Reel;
					Symbol WildSymbol = reel.GetSymbol( indexOfSymbolInReelStrip );
					reel.BurstIn(WildSymbol, WildSymbol);
				}
				break;
			}
		}
	}
}
