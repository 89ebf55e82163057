/*
 * Waits a fixed 0.2 seconds, then issues every listed reel slide up or down in the same frame,
 * skipping entries whose slide type is neither up nor down.
 */
namespace EVDALIX.Games.I0
{
	using System.Collections;
	using System.Collections.Generic;
	using UnityEngine;


	public class CTCSlotMachineReelPlayer : SlotReelPlayer
	{
		protected override IEnumerator StartReelSlide(List<ReelSlideProperties> reelSlideProperties)
		{
			yield return new WaitForSeconds(0.2f);
			for (int i = 0; i < reelSlideProperties.Count; i++)
			{
				if (reelSlideProperties[i].eSlideType == ReelSlideProperties.E_SlideType.eUp)
				{
					Reels.SlideReelUp(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);
				}
				else if (reelSlideProperties[i].eSlideType == ReelSlideProperties.E_SlideType.eDown)
				{
					Reels.SlideReelDown(reelSlideProperties[i].iReelId, reelSlideProperties[i].iStartIdx, reelSlideProperties[i].iMoveCount);
				}
			}
		}
	}
}
