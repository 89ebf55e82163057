/*
 * Win tiers numbered upward from Normal at zero to Max.
 */
namespace EVDALIX.Games.F0
{
    public enum ResultWinType
    {
        Normal = 0,		
        Big,
        Super,
        Mega,
        Max,
    }
}
