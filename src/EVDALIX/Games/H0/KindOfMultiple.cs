namespace EVDALIX.Games.H0
{
    /// <summary>
    /// Only 0 and 4 are named, so casts of 1 to 3 give unnamed values that fail Enum.IsDefined.
    /// </summary>
    public enum KindOfMultiple
    {
        None = 0,	        // 곱셈 심볼이 아닌 경우(일반 게임)
        Max = 4,
    }
}
