/*
 * Decompresses a complete GZip body held in memory into a new byte array. IsSupported always
 * reports true.
 */
using System.IO;
using System.IO.Compression;

namespace ELTATEC
{
	/// <summary>
	/// GZip for web gateway bodies.
	/// </summary>
	public static class GZipUtil
	{
		public static bool IsSupported()
		{
			return true;
		}

		public static byte[] DecompressGZip(byte[] data)
		{
			// The input buffer is read through a MemoryStream. Data that is not valid GZip throws
			// while CopyTo runs.
			using (GZipStream gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (MemoryStream output = new MemoryStream())
			{
				gzip.CopyTo(output);
				return output.ToArray();
			}
		}
	}
}
