/*
 * Kinds of win result: none, line, scatter or bonus.
 */
namespace EVDALIX.Games.F0
{
    public enum Rank
    {
        Nothing = 0,
        Line,
        Scatter,
        Bonus,
    }
}
