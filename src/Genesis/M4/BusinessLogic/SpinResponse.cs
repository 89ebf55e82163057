/*
 * Returns a spin result together with the current balance and currency.
 */
namespace Genesis.M4.BusinessLogic
{
	public class SpinResponse
	{
		public long CurrentBalance;

		public string Currency;

		public SpinResult SpinResult;
	}
}
