/*
 * Win tiers numbered upward from Normal at zero to Max.
 */
namespace EVDALIX.Games.H0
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
