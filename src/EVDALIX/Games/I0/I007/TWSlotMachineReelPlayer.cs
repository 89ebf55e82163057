/*
 * Adds game-specific reel behaviour to the shared reel player. It hands the background controller
 * to the win cycle, sets the weather on the reels, passes the anticipation scatter flags and plays
 * the wild-replacement animation.
 */
#pragma warning disable 108,162
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Wincycle;

namespace EVDALIX.Games.I0.I007
{
    public class TWSlotMachineReelPlayer : SlotReelPlayer
    {
        private TWBackgroundController twBackgroundController;

        public void SetBackgroundController( TWBackgroundController backgroundController )
        {
            twBackgroundController = backgroundController;
            // The win cycle must already exist, because the controller is forwarded to it here.
            twWincycle.SetBackgroundController( twBackgroundController );
        }

        private TWScrollingReelSet twReelSet
        {
            get
            {
                if ( Reels == null )
                {
                    return null;
                }
                else
                    return Reels as TWScrollingReelSet;
            }
        }

        private TWWincycleController twWincycle
        {
            get
            {
                if ( winCycle == null )
                {
                    return null;
                }
                else
                    return winCycle as TWWincycleController;
            }
        }

        /// <summary>
        /// Following the current weather event to Reel, and Reel Emit other SFX to display
        /// </summary>
        /// <param name="weather">Weather.</param>
        public void SetWeather( TWWeathers.E_Weather weather )
        {
            // The first reel's weather stands for the whole set. When leaving snow for eUnKnow,
            // the locked wilds are cleared before the weather changes.
            if ( weather == TWWeathers.E_Weather.eUnKnow && twReelSet.Reels.Count > 0 )
            {
                TWScrollingReel edr = (TWScrollingReel) this.twReelSet.Reels[0];
                TWWeathers.E_Weather w = edr.M_CurrentWeather;
                if ( w == TWWeathers.E_Weather.eSnowing )
                {
                    twWincycle.ClearLockWild();
                }
            }
            
            twReelSet.SetWeatherForReels( weather );
        }

        /// <summary>
        /// Sets data about sound logic of anticipate.
        /// </summary>
        /// <param name="scatterSoundLogic">Scatter sound logic.</param>
        public void SetAnticipationReelData( bool[] scatterSoundLogic )
        {
            twReelSet.SetReelSetResultData( scatterSoundLogic );
        }

        /// <summary>
        /// Entry i waits 0.5 × i seconds plus a fixed 0.5 seconds, so the delays grow with each
        /// entry: 0.5 for entry 0, 1.0 for entry 1 and 1.5 for entry 2. It then starts the
        /// background effect for that key and switches the listed cells to WILD.
        /// </summary>
        protected override IEnumerator StartSwitchWild()
        {
            for ( int i = 0; i < ReplaceWild.Count; i++ )
            {
                yield return new WaitForSeconds( 0.5f * i );
                if ( twBackgroundController != null )
                {
                    twBackgroundController.StartFeature( ReplaceWild.Keys[i], null );
                }
                
                yield return new WaitForSeconds( 0.5f );
                var wilds = new List< int >();
                wilds.AddRange( ReplaceWild.Values[i] );
                

                for ( int j = 0; j < wilds.Count; j++ )
                {
                    twReelSet.SwitchReelSymbol( wilds[j], "WILD" );
                }
            }
            // A final pause comes before the completion callback, so the last switch can be seen.
            yield return new WaitForSeconds( 0.5f );
            OnReplaceWildCallBack();
        }
    }
}
