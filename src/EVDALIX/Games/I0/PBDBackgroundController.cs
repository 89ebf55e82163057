/*
 * Adds nothing to SlotBackgroundController; all behaviour is inherited unchanged.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
	public class PBDBackgroundController : SlotBackgroundController
	{

	}
}
