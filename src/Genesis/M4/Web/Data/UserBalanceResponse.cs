/*
 * Balance as a 64-bit integer, with its currency code as a string.
 */
using System;

namespace Genesis.M4.Web.Data
{
	public class UserBalanceResponse
	{
		public Int64 Balance;

		public string Currency;
	}
}
