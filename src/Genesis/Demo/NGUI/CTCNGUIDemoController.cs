using EVDALIX.Games.I0.I018;

namespace Genesis.Demo.NGUI
{
    /// <summary>
    /// Holds one pending demo type. SetDemoType stores it, and RemoveDemoType returns it and resets
    /// it to none, so each choice is read only once.
    /// </summary>
    public class CTCNGUIDemoController : NGUIDemoController
    {
        private CTCDemoType m_oDemoType = CTCDemoType.none;
        
        public void SetDemoType(CTCDemoType dtType)
        {
            m_oDemoType = dtType;
        }

        public CTCDemoType RemoveDemoType()
        {
            CTCDemoType retVal = m_oDemoType;
            m_oDemoType = CTCDemoType.none;

            return retVal;
        }
    }
}
