/*
 * Extends the slot reel player with access to the active BSDScrollingReelSet and
 * BSDWincycleController. It forwards result symbols and the bonus reel move to that reel set,
 * which BSDSlotMachine calls when reels stop and during the bonus transition.
 */
using UnityEngine;
using Genesis.Audio;
using Genesis.Presentation.Reels;
using Genesis.Presentation.Reels.Events;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Symbols;
using Genesis.Presentation.Wincycle;
using Reel = Genesis.M4.BusinessLogic.Reel;

namespace EVDALIX.Games.I0
{
    public class BSDSlotMachineReelPlayer : SlotReelPlayer
    {
        #region properties

        /// <summary>
        /// Returns the currently active reel set as a unity2d reelSet.
        /// </summary>
        private BSDScrollingReelSet bsdReelSet
        {
            get
            {
                // Null when no reel set exists or it is another type.
                if(Reels == null)
                {
                    return null;
                }
                return Reels as BSDScrollingReelSet;
            }
        }
        //---------取得盤演劇情
        private BSDWincycleController bsdWincycle
        {
            get
            {
                if (winCycle == null)
                {
                    return null;
                }
                return winCycle as BSDWincycleController;
            }
        }	
        #endregion

        #region methods

        public void SetResultSymbols( Reel[] newReels )
        {
            // Called before the base stop so the reels land on the server's symbols.
            bsdReelSet.SetSymbols( newReels );
        }
        public void reelSetToBonus()
        {
            bsdReelSet.bonusMoveReels();
        }

        #endregion
    }
}
