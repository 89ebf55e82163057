/*
 * Adapts the base reel player to the SK types by casting Reels and WinCycle and forwarding
 * anticipation flags and free-spin win data. Each cast throws InvalidCastException if the assigned
 * object is of another type.
 */
using UnityEngine;
using Genesis.M4;
using Genesis.M4.BusinessLogic;
using Genesis.Presentation.Wincycle;
using Genesis.Presentation.Reels;

namespace EVDALIX.Games.I0
{
	public class SKSlotMachineReelPlayer : SlotReelPlayer
	{
		public void SetAnticipationReelData(bool[] scatterSoundLogic, bool[] tremblingLogic)
		{
			SKScrollingReelSet skScrollReels = (SKScrollingReelSet)Reels;
			skScrollReels.SetReelSetResultData(scatterSoundLogic, tremblingLogic);
		}

		public void SetBonusWin(PaylineData[] lineWins, ScatterWin[] scatterWins, long[] WildMultiplers)
		{
			SKWincycleController skWinCycle = (SKWincycleController)WinCycle;
			skWinCycle.SetBounsWin(lineWins, scatterWins, WildMultiplers);
		}

		public void SetBonusWildWithoutWin(long[] WildMultiplers)
		{
			// A null array returns without reaching the win cycle.
			if (WildMultiplers == null || WildMultiplers.Length < 0)
			{
				return;
			}
			SKWincycleController skWinCycle = (SKWincycleController)WinCycle;
			skWinCycle.SetBounsWildWithoutWin(WildMultiplers);
		}
	}
}
