/*
 * Handles a player's pick in the G001 bonus game. It checks that picks are enabled, that the
 * picked item has an index in the active group, and that the group is a G001BonusGameGroup. It
 * then disables further picks and chooses between PickTileB and PickTileA using a rounded
 * percentage. It sends the pick to the server and plays the pick sound.
 */
using UnityEngine;
using System.Reflection;
using EVDALIX.ELTATEC;
using EVDALIX.UI;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
	[AddComponentMenu ("EVDALIX/SLOTS/G0/G001/BonusGame")]
	public class G001BonusGame : SlotBonusGame
	{
		protected override void Picking (SlotBonusGameGroupItem item)
		{
			if (!Interactive)
				return;
			
			if (item == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > ERROR #1");
				return;
			}
			
			int pickIndex = ActiveGroup.GetPickIndex(item);
			if (pickIndex < 0)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > ERROR #2");
				return;
			}
			
			G001BonusGameGroup group = ActiveGroup as G001BonusGameGroup;
			if (group == null)
			{
				Error(MethodBase.GetCurrentMethod().Name + " > ERROR #3");
				return;
			}

			// The C count as a share of the pickable count, rounded to the nearest whole percent:
			// for example 3 of 8 gives 0.375, then 37.5 + 0.5 = 38.
			float divider = (float)group.GetAvailableCCount() / ActiveGroup.GetPickableCount();
			int percent = (int)(divider * 100 + 0.5f);
			
			// From here on, further calls return at the first check until Interactive is set
			// again.
			Interactive = false;
			
			SlotMachineG0_BonusGameReq req = new SlotMachineG0_BonusGameReq();

			// The B path is forced when no A tile remains. Otherwise it needs a B tile and a roll
			// below percent; Random.Range(0, 100) yields 0 to 99, so percent 38 wins on 38 of the
			// 100 values. Bypass is false on the B path and true on the A path.
			if(group.GetAvailableACount() <= 0 || (group.GetAvailableBCount() > 0 && Random.Range(0, 100) < percent)) 
			{
				req.Index = pickIndex;
				req.Bypass = false;
				req.Description = group.PickTileB(pickIndex);
				
				Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)SlotMachineG0ID.SMG0ID_BonusGameReq, new object[] {req});	
			} else {
				req.Index = pickIndex;
				req.Bypass = true;
				req.Description = group.PickTileA(pickIndex);
				
				Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)SlotMachineG0ID.SMG0ID_BonusGameReq, new object[] {req});
			}

			AudioSource sound = SingletonNetwork<SoundSystem>.Instance.PlaySoundEFX(Sound.BonusItemPickingSound.clip, 0f, false, false, false, 1f, 1f);
		}
	}
}
