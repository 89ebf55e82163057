/*
 * Serializable pair of color arrays, one of start colors and one of end colors.
 */
using UnityEngine;

namespace EVDALIX.Games.B0
{
	[System.Serializable]
	public struct DoughColor
	{
        public Color[] from;
        public Color[] to;
	}
}
