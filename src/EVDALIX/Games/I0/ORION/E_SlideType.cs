/*
 * Slide directions with fixed values: up is 0 and down is 1.
 */
namespace EVDALIX.Games.I0.ORION
{
    public enum E_SlideType
    {
        eUp = 0,
        eDown = 1,
    }
}
