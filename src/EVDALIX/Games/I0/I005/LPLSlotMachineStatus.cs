/*
 * Declares a class that holds no fields, properties or methods.
 */
namespace EVDALIX.Games.I0.I005
{
    using UnityEngine;

    public class LPLSlotMachineStatus
    {
    }
}
