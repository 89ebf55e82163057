namespace EVDALIX.Games.F0
{
    public enum KindOfSymbol
    {
        /// <summary>
        /// Values below 8 have no name here. Max is 11, one past Bonus.
        /// </summary>
        Wild = 8,       
        Scatter = 9,    
        Bonus = 10,     
        Max = 11,       
    }

    public enum EventType
    {
        None = 0,
        Wild,           // 와일드 이벤트(릴에 와일드 심볼이 한개 떠있다.)
        LongWild,       // 롱와일드 이벤트(와일드 심볼이 릴하나에 모두 떠있다.)
        BigWild,        // 빅와일드 이벤트(와일드 심볼이 릴전체에 떠있다. Reel Image x = 3)
        Max,
    }
}
