/*
 * Holds one pending list of demo positions; RemoveActivePosGaff hands it out and clears it, so a
 * second call returns null until SetDemoPos runs again.
 */
using System.Collections.Generic;

namespace Genesis.Demo.NGUI
{
    public class FTNGUIDemoController : NGUIDemoController
    {
        List<int> m_oActiveGaff_pos; 
        public void SetDemoPos(List<int> lPosGaff)
        {
            m_oActiveGaff_pos = lPosGaff;
        }

        public List<int> RemoveActivePosGaff()
        {
            List<int> lPosGaff = m_oActiveGaff_pos;
            m_oActiveGaff_pos = null;
            return lPosGaff;
        }

    }
}
