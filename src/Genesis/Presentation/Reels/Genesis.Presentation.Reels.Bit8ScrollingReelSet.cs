using System;
using System.Collections.Generic;
using GAF.Display;
using GAF.Core;
using Genesis.WinFramework.Logic.toSort;
using EVDALIX.Tools;
using GAF;
using GAF.Assets;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.State.Behaviours;
using Genesis.Presentation.Diagnostics;
using Genesis.Presentation.WinFramework.WinCycles;
using Genesis.Presentation.Symbols.Flexible;
using Genesis.Audio;
using Genesis.WinFramework.Logic;
using Genesis.Presentation.State;
using Genesis.Presentation.Reels.Events;
using Genesis.Presentation.Reels.Behaviours;
using UnityEngine;

namespace Genesis.Presentation.Reels
	{
	public class Bit8ScrollingReelSet : ScrollingReelSet
	{
		#region OverrideVirtualFunction
		public override void Initialize( ReelSetData data, WinCycleData cycleData )
		{
			if(null == data)
				return;
			
			if( IsInitialized )
			{
				CleanUpWithoutDestroyingGameObjects();
			}
			
			Identifier = data;
			reelMask.enabled = true;
			
			// Calculate properties dependant upon the reels dimensions.
			// We store them in an array to simplify statistics insertion/retrieval in Reel instances. The vast majority of this data will not change after Reel set initialisation.
			ReelDimensions = new float[ 3 ];
			ReelDimensions[ ReelSetResizer.REEL_WIDTH_INDEX ] = SeedSymbol.SymbolGridWidth;
			ReelDimensions[ ReelSetResizer.REEL_HEIGHT_INDEX ] = SeedSymbol.SymbolGridHeight;
			
			Int32[] symbolOffets = new Int32[ Identifier.Reels.Length ];
			Int32[] reelIndices = new Int32[ Identifier.Reels.Length ];
			reelIndices[ 0 ] = 0;
			
			for( Int32 i = 1; i < reelIndices.Length; i++ )
			{
				reelIndices[ i ] = reelIndices[ i - 1 ] + 1;
			}
			
			Int32 numSlowStops = 2;
			
			if( Identifier.Reels.Length < 4 )
				numSlowStops = 1;
			
			Int32 oddReelSymbolOffset = numSlowStops * SlamSteps.Length;
			
			for( Int32 i = 0; i < Identifier.Reels.Length; i++ )
			{
				symbolOffets[ i ] = SlamSteps[ i % SlamSteps.Length ];
			}
			
			ReelSetResizer = new ScrollingReelSetResizer( true,            // Scale reels with screen resolution changes
			                                              true,            // Scale symbols with screen resolution changes
			                                              true,            // Scale spacing with screen resolution changes
			                                              ScrollType,
			                                              ScrollDirection, // Vertical scrolling reel set
			                                              Identifier.Reels.Length,
			                                              Identifier.Reels.Length,
			                                              Identifier.StartReel,
			                                              Identifier.EndReel,
			                                              Identifier.TopBuffer,
			                                              Identifier.BottomBuffer,
			                                              corner.CloserToPoint( new Vector3( 0, 0, 1024 ), ReferenceCamera ).y - corner.CloserToPoint( new Vector3( 0, 0, 0 ), ReferenceCamera ).y,
			                                              corner.CloserToPoint( new Vector3( 1024, 0, 1024 ), ReferenceCamera ).x - corner.CloserToPoint( new Vector3( 0, 0, 1024 ), ReferenceCamera ).x,
			                                              ReelDimensions,
			                                              symbolOffets );
			
			Symbols symbols = SeedSymbol.CreateSymbols( ReelSetResizer.ValidReelSymbols.EndIndex + 1 );
			
			// Create a unique instance of the winCycle.
			WinCycle = CreateWinCycle<Bit8WinCycle>( cycleData );
			
			// Initialise any reels contained within the wheel.
			Int32 reelCount = Identifier.Reels.Length;
			Reels = new List<Reel>( reelCount );
			
			for( Int32 i = 0; i < reelCount; i++ )
			{
				Reels.Add( CreateReel( i, data.Reels[ i ], WinCycle ) );
				Reel reel = Reels[ i ];
				Reel.ReelInitData reelInitData = new Reel.ReelInitData();
				reelInitData.SpinUpSteps = SpinUpSteps;
				reelInitData.SpinSpeed = SpinSpeeds[ i ];
				reelInitData.ReelIndex = i;
				reelInitData.SpinUpStops = SpinUpStops;
				reel.Initialize( reelInitData, new IdleBehaviour(), new SpinningBehaviour(), new BounceBehaviour(), new StopBehaviour(), new WinBehaviour( true ), new ExitBehaviour() );
				reel.BurstIn( ReelSetResizer.ValidReelSymbols.StartIndex, Math.Min( ReelSetResizer.ValidReelSymbols.EndIndex, reel.Symbols.Length - 1 ), symbols );
				reel.transform.localPosition = ReelSetResizer.ReelStartPositions[ i ];
			}
			
			SetSymbolVisibility( SymbolVisibility );
			
			// Initialise the turbo overlay.
		#if UNITY_IPHONE || UNITY_ANDROID || UNITY_BLACKBERRY
			if( (null == TurboOverLay) && (null != _hudResources) )
			{
				TurboOverLay = _hudResources.CreateInstance();
				
				if( null != TurboOverLay )
				{
					Vector3 newPosition = TurboOverLay.transform.localPosition;
					newPosition.y = -1f * newPosition.y;
					TurboOverLay.transform.localPosition = newPosition;
				}
			}
		#endif
			
			if( null != WinCycle )
			{
				GameObject cycleGO = WinCycle.gameObject;
				cycleGO.transform.parent = transform;
				cycleGO.transform.localPosition = Vector3.zero;
				WinCycle.WinBehaviour = new WinBehaviour( false );
				WinCycle.DefaultStates = new List<IState<Symbol>>();
				WinCycle.DefaultStates.Add( new ResetBehaviour() );
			}
			IsInitialized = true;
		}
		
		private AntiTypes antiType = AntiTypes.none;
		private enum AntiTypes{
			none, midReel, endReel
		}
		
		public override void OnBonusBonusAnticipationTriggeredCallback( int iBonusScatterCount, int reel, int antiPos, string soundHandle, int iBonusAnticipationCount, float[] StopdelaysOverrides  )
		{
			if(antiPos == 0)
				antiType = AntiTypes.endReel;
			else
				antiType = AntiTypes.midReel;
			UpdateImmediateIdleState(reel);
			base.OnBonusBonusAnticipationTriggeredCallback(iBonusScatterCount, reel, antiPos, soundHandle, iBonusAnticipationCount, StopdelaysOverrides);
			Bit8AnticipationBehaviour antiBehaviourCurrentReel = Reels[reel].AddBehaviour<Bit8AnticipationBehaviour>();
			antiBehaviourCurrentReel.NewScrollSpeed = 0.7f;
			antiBehaviourCurrentReel.NewStopDelay = StopdelaysOverrides[reel] + reel * AnticipationTimePerReel;
		}
		
		private void UpdateImmediateIdleState( Int32 reel )
		{
			Bit8AnticipationBehaviour antiBehaviourCurrentReel = Reels[ reel ].AddBehaviour<Bit8AnticipationBehaviour>();
			switch(antiType){
				case AntiTypes.midReel:
					antiBehaviourCurrentReel.ImmediateIdleState = true;
					break;
				case AntiTypes.endReel:
					antiBehaviourCurrentReel.ImmediateIdleState = false;
					antiBehaviourCurrentReel.setAntiStat(Bit8AnticipationBehaviour.EAnticipateStat.endReel);
					break;
			}
			
		}
		#endregion
		
		#region AsteroidEvent
		public event EventHandler<EventArgs> OnAsteroidComplete;
		public void ShootingAsteroid(int reel, int pos, long prize)
		{
			reels[reel].turnToWinSymbol(pos);
			reels[reel].getWinSymbol(pos).OnAsteroidComplete += asteroidCompleteCallBack;
			reels[reel].getWinSymbol(pos).OnShootingAsteroid(prize);
		}

		public void closePopUpPrize(int reel, int pos)
		{
			reels[reel].getWinSymbol(pos).closePopUpPrize();
		}
		
		void asteroidCompleteCallBack(object sender, EventArgs e)
		{
			Bit8Symbol sym = sender as Bit8Symbol;
			sym.OnAsteroidComplete -= asteroidCompleteCallBack;
			if (null != OnAsteroidComplete)
			{
				OnAsteroidComplete(this, System.EventArgs.Empty);
			}
		
		}
        #endregion

        #region ReelSlideEvent
        public event EventHandler<EventArgs> OnReelSlideComplete;

		public void SlideReelEvent(int reelId, Bit8SlideData slideData)
		{
			Reel thisReel = Reels [reelId];
			Bit8SlideBehaviour slider = null;

			slider = thisReel.AddBehaviour<Bit8SlideBehaviour>();
			slider.SlideColumns = slideData.colsToMove;
			slider.setSlideSymbols(slideData.newSymbolName);
		
			slider.OnSlideComplete += SlideReelCallBack;
		}
		
		void SlideReelCallBack(object sender, EventArgs e)
		{
			Reel thisReel = sender as Reel;
			Bit8SlideBehaviour slider;
			slider = thisReel.GetBehaviour<Bit8SlideBehaviour>();
			slider.OnSlideComplete -= SlideReelCallBack;
			thisReel.RemoveBehaviour<Bit8SlideBehaviour>();
			
			UnityEngine.Animation reelSlideOut = thisReel.GetComponent<UnityEngine.Animation>();
			reelSlideOut.Play("BaseGame_Stop");

			if (null != OnReelSlideComplete)
				OnReelSlideComplete(this, System.EventArgs.Empty);
		}
        #endregion
    }
}
