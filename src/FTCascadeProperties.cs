/*
 * Unity component holding free-spin count, multiplier, spins played and retrigger amount.
 */
using UnityEngine;

public class FTCascadeProperties : MonoBehaviour
{
    public long FreeSpins;

    public long Multiplier;

    public long FreeSpinsPlayed;

    public long ReTriggerAmount;
}
