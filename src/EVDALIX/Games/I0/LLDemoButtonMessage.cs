/*
 * On click, builds a fixed bonus round with a single bonus entry, passes it to the controller,
 * then runs the base click handling.
 */
using UnityEngine;

using Genesis;
using Genesis.Demo;
using Genesis.Demo.NGUI;

using Genesis.M4.BusinessLogic;    //  BonusRound


namespace EVDALIX.Games.I0
{
    [AddComponentMenu("EVDALIX/SLOTS/I0/I002/Demo Button Message")]
    public class LLDemoButtonMessage : NGUIDemoButtonMessage
    {
		protected BonusRound m_BonusRound;

        protected override void ClickEvent()
        {
            // Without a controller nothing happens, not even the base click handling.
            if(null == Controller)
            {
                return;
            }

			// This cast throws if the controller is not an LLDemoController.
			LLDemoController c = (LLDemoController)Controller;

			m_BonusRound = new BonusRound();
			m_BonusRound.TotalBonusWinThisRound = 58L;
			m_BonusRound.BonusData = new BonusData[1];
			m_BonusRound.BonusData[0] = new BonusData();
			m_BonusRound.BonusData[0].BonusType = "WHITE_BUFFALO_SPIN_FEATURE";
			m_BonusRound.BonusData[0].TotalBonusWin = 0L;

			c.SetDemoBonusRoundData(m_BonusRound);

         	base.ClickEvent();
        }
    }
}
