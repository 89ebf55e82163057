/*
 * Handles a tap on a bonus tile: it checks that input is open and that the tile has a pick index,
 * then locks input and sends that index to the server as a bonus request with an empty
 * description.
 */
using UnityEngine;
using System;
using System.Reflection;
using EVDALIX.ELTATEC;
using EVDALIX.ELTATEC.SlotMachineG0;

namespace EVDALIX.Games.G0
{
    [AddComponentMenu("EVDALIX/SLOTS/G0/G002/BonusGame")]
    public class G002BonusGame : SlotBonusGame
    {
        protected override void Picking(SlotBonusGameGroupItem item)
        {
            // Taps while input is locked, such as while a pick awaits its reply, are dropped
            // without an error.
            if (this.Interactive == false) return;
            if (item == null)
            {
                this.Error(MethodBase.GetCurrentMethod().Name + " > ERROR #1");
                return;
            }
            // A negative index is reported as an error, and nothing is sent.
            int index = this.ActiveGroup.GetPickIndex(item);
            if (index < 0)
            {
                this.Error(MethodBase.GetCurrentMethod().Name + " > ERROR #2");
                return;
            }

            // Input is locked before sending, so a second tap cannot send another pick before the
            // server replies.
            this.Interactive = false;
            item.StopAnimation();
            SlotMachineG0_BonusGameReq msg = new SlotMachineG0_BonusGameReq();
            msg.Index = index;
            msg.Description = string.Empty;
            msg.Bypass = false;
            // The server fills in the result.
            this.Server.SendToGRC(GameAdlGroupID.GAGID_SlotMachineG0, (uint)TAGID.TAGID_BonusGameReq, msg);
        }
    }
}
