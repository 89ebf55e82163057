namespace EVDALIX.Games.H0
{
    public enum KindOfFreeSymbol
    {
        None = 0,           // 본진
        Axe,    	        // 도끼
        Sowrd,              // 검
        Bow,                // 활
        Shield,             // 방패
        /// <summary>
        /// Multi3 to Multi5 are 5 to 7, so the value is not the factor.
        /// </summary>
        Multi3,             // x3
        Multi4,             // x4
        Multi5,             // x5
        Scatter,            // 팽귄
        Max,
    }
}
