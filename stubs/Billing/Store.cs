// Stands in for the store's billing service behind the game's IAB: it answers unpaid unless a test sets it to pay.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		static List<string> products = new List<string>();
		static bool pay;

		// Only tests call this; nothing in the game or the start sets the store to pay.
		public static void PayForTests(bool pay)
		{
			Store.pay = pay;
		}

		public static void Init(string[] productIds)
		{
			products = new List<string>(productIds);
		}

		// No store is reached, so no product has a price.
		public static string GetPrice(string productId)
		{
			return null;
		}

		// Answers at once: paid only when set to pay and the product was registered by Init.
		public static void Purchase(string productId, Action<bool> onResult)
		{
			onResult(pay && products.Contains(productId));
		}
	}
}
