/*
 * Puts the base free-spin properties under this game's component menu, adding nothing.
 */
using UnityEngine;
using Genesis.M4.BusinessLogic;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/FreeSpin Properties")]
	public class MMFreeSpinProperties : FreeSpinProperties {}
}
