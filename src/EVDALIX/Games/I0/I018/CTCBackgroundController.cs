/*
 * Adds nothing of its own, so this game's background behaves exactly like
 * SlotBackgroundController.
 */
using UnityEngine;
namespace EVDALIX.Games.I0.I018
{
	public class CTCBackgroundController : SlotBackgroundController
    {
    }
}
