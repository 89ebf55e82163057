namespace EVDALIX.Games.I0.I016
{
    public enum ETstat
    {
        /// <summary>
        /// Idle is 0, so a default value is Idle.
        /// </summary>
        Idle,
        Bomb,       // 적군 폭탄 래퍼
        Hide,
    }
}
