namespace EVDALIX.ELTATEC
{
    public enum EN_ANNOUNCE_TYPE
    {
        /// <summary>
        /// Declared first but set to 999, so the default value is EN_ANNOUNCE_INIT (0), not
        /// UNKNOWN.
        /// </summary>
        EN_ANNOUNCE_UNKNOWN = 999,
        
        // INIT
        EN_ANNOUNCE_INIT = 0,
        
        //공지 
        EN_ANNOUNCE_NOTICE = 111,  
        
        //점검 안내 
        EN_ANNOUNCE_INSPECTION_SOON = 333,  
        
        /// <summary>
        /// Each ad variant below is its no-ad value times ten plus one, e.g. 5551 and 55511. Every
        /// value is explicit, so declaration order does not matter.
        /// </summary>
        EN_ANNOUNCE_INSPECTION_INSTANTLY = 555,  
        
        // 광고 없는 BJM 대역폭
        EN_ANNOUNCE_BJM_NOADIT = 5551,
        
        // 광고 있는 BJM 대역폭
        EN_ANNOUNCE_BJM_ADIT = 55511,
        
        // 광고 없는 BC 대역폭 
        EN_ANNOUNCE_BC_NOADIT = 5552,

        // 광고 있는 BC 대역폭
        EN_ANNOUNCE_BC_ADIT = 55521,
        
        // 광고 없는 슬롯 대역폭 
        EN_ANNOUNCE_SLOT_NOADIT = 5553,
        
        // 광고 있는 슬롯 대역폭
        EN_ANNOUNCE_SLOT_ADIT = 55531,
        
        // 광고 없는 슬롯 토너먼트 
        EN_ANNOUNCE_SLOT_TOURNEY_NOADIT = 5554,

        // 광고 있는 슬롯 토너먼트 대역폭  
        EN_ANNOUNCE_SLOT_TOURNEY_ADIT = 55541,
        
    }
}
