/*
 * Library-wide limits; KLPQueueSize sets the client's initial event queue capacity.
 */
namespace ELTATEC
{
	public class KLPAttributes
	{
		public static int LibraryVersion = 1;
		public const int MaxMessageSize = (1024 * 500);
		public const int KLPQueueSize = 100;
		public const int HeaderSize = 4;
	}
}
