// Stand-in for the store's billing service, which is not rebuilt here: every purchase answers unpaid, unless a
// test itself set that product as paid for its next purchase; nothing is restored.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		public static void Purchase(string productId, Action<string, bool> onResult)
		{
			if (onResult != null) onResult(productId, paid.Remove(productId));
		}

		public static void Restore(Action<string[]> onRestored)
		{
			if (onRestored != null) onRestored(new string[0]);
		}

		public static void SetPaidForTest(string productId) { paid.Add(productId); }
	}
}
