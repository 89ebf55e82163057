/*
 * Kinds of free-spin notice dialog: award, retrigger and result.
 */
namespace EVDALIX.Games.I0
{
    public enum E_DialogStatus
    {        
        GetFreeSpinNotify = 0,
        FreeSpinRetriggerNotify,
        FreeSpinResultNotify,
    }
}
