using UnityEngine;
using System.Globalization;

namespace Genesis.Util{
	/// <summary>
	/// Utility class for converting Unity colours to and from an integer representation
	/// </summary>
	public static class Colour
	{
		/// <summary>
		/// Creates a colour from the given integer
		/// </summary>
		/// <param name='nColour'>
		/// An integer representation of a colour, eg: 0x000000
		/// </param>
		/// <returns>
		/// A Color object with the RGB components of the input colour and full alpha
		/// </returns>
		public static Color FromInt( int nColour )
		{
			// Formats as at least six hex digits; for example 0xFF8000 gives "FF8000", so r=255,
			// g=128, b=0.
			string sColour = nColour.ToString("X6");

			// Reads from the end of the string, so only the low 24 bits are used and any higher
			// digits are ignored.
			byte r = (byte)(int.Parse( sColour.Substring (sColour.Length-6, 2), NumberStyles.HexNumber ) );
			byte g = (byte)(int.Parse( sColour.Substring (sColour.Length-4,2), NumberStyles.HexNumber) );
			byte b = (byte)(int.Parse( sColour.Substring (sColour.Length-2,2), NumberStyles.HexNumber) );

			Color32 c = new Color32(r,g,b,255);

			return (Color)c;
		}

		public static int FromColor( Color c )
		{
			// convert to a color32
			Color32 c32 = c;
			// Packs as 0xRRGGBB with alpha dropped; for example (255,128,0) gives 0xFF8000, so
			// this is the inverse of FromInt.
			int nColour = (c32.r << 16) + (c32.g << 8) + (c32.b);
			return nColour;
		}

	}
}
