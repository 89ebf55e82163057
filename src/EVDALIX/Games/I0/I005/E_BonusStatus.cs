/*
 * Bonus states for this game: none, rainbow, respin or free spin.
 */
namespace EVDALIX.Games.I0.I005
{
    public enum E_BonusStatus
    {
        eNone = 0,
        eRainbow,
        eRespin,
        eFreespin,
    }
}
