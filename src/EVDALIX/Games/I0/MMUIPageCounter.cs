/*
 * Empty UIWidget subclass, registered under this game's component menu path.
 */
using UnityEngine;

namespace EVDALIX.Games.I0
{
	[AddComponentMenu("EVDALIX/SLOTS/I0/I001/Page Counter")]
	public class MMUIPageCounter : UIWidget
	{
	}
}
