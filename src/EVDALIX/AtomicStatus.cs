using System.Threading;

namespace EVDALIX
{
	/// <summary>
	/// A flag that one thread at a time can switch on (compare-and-set); used to keep one send outstanding.
	/// </summary>
	public class AtomicStatus
	{
		private int status = 0;

		public bool CasOn()
		{
			return Interlocked.CompareExchange(ref this.status, 1, 0) == 0;
		}

		public void Off()
		{
			Interlocked.Exchange(ref this.status, 0);
		}
	}
}
