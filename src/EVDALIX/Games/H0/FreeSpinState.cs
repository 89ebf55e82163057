/*
 * Phases of a free-spin round, with None as the zero default.
 */
namespace EVDALIX.Games.H0
{
    public enum FreeSpinState
    {
        None = 0,
        Start,
        Spin,
        Result,
    }
}
