// Stand-in for the store behind the platform's billing (com.selledor.unity3d.PPFacadeWrapper purchase/finishPurchase):
// there is no store on this machine, so every purchase answers unpaid. Only a test's own call to SetPaid makes one
// product's next purchases paid.
using System.Collections.Generic;

namespace SelleDorNative
{
	public static class PPBilling
	{
		static readonly object gate = new object();
		static readonly HashSet<string> paidProducts = new HashSet<string>();
		static readonly HashSet<string> unfinished = new HashSet<string>();
		static int nextPayId;

		/// <summary>For tests only: makes purchases of a product paid (or unpaid again).</summary>
		public static void SetPaid(string storeInAppId, bool paid)
		{
			lock (gate)
			{
				if (paid) paidProducts.Add(storeInAppId);
				else paidProducts.Remove(storeInAppId);
			}
		}

		/// <summary>The pay id of a paid purchase (unfinished until FinishPurchase), or null when unpaid.</summary>
		internal static string Pay(string storeInAppId)
		{
			lock (gate)
			{
				if (storeInAppId == null || !paidProducts.Contains(storeInAppId)) return null;
				string payId = "PAY" + (++nextPayId).ToString("D8");
				unfinished.Add(payId);
				return payId;
			}
		}

		internal static bool Finish(string payId)
		{
			lock (gate) return payId != null && unfinished.Remove(payId);
		}

		internal static int Unfinished { get { lock (gate) return unfinished.Count; } }
	}
}
