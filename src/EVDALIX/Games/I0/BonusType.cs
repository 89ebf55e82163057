/*
 * Bonus feature kinds, with lowercase none as the zero value.
 */
namespace EVDALIX.Games.I0
{
    public enum BonusType
    {
        none,
        FreeGame,
        PickGame,
        WheelGame,
    }
}
