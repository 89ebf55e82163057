namespace EVDALIX.Games.H0
{
    public enum ReelType
    {
        /// <summary>
        /// Multiple is 0, so a default reel type is Multiple, not Normal. Max is 3.
        /// </summary>
        Multiple = 0,   // 멀티플 릴에 들어가는 릴.(본진으로 이동해야 하는 심볼과 곱셈이 될 심볼)
        Normal,     // 일반 게임 릴.
        FreeSpin,   // 프리스핀 릴.
        Max,
    }
}
