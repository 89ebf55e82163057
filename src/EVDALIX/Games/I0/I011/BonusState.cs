/*
 * Bonus outcomes with fixed explicit codes, from BLANK at 0 to 5.
 */
namespace EVDALIX.Games.I0.I011
{
    public enum BonusState
    {
        BLANK = 0,
        RANDOM_MULTIPLIER = 1,
        FREE_GAMES = 2,
        RANDOM_WILDS = 3,
        RANDOM_SYMBOL_UPGRADE = 4,
        LARGE_CREDIT_PRIZE = 5,
    }
}
