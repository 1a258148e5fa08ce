// Stand-in for the Xamarin.InAppBilling component (the store's billing service). It answers unpaid: no
// purchase is owned unless a test's own call to SetOwnedForTest records one.
using System;
using System.Collections.Generic;
using Android.App;

namespace Xamarin.InAppBilling
{
	public static class ItemType
	{
		public const string Product = "inapp";
	}

	public class Purchase
	{
		public string ProductId { get; set; }
	}

	public class InAppBillingHandler
	{
		public IList<Purchase> GetPurchases (string itemType)
		{
			var list = new List<Purchase> ();
			foreach (var id in InAppBillingServiceConnection.owned)
				list.Add (new Purchase { ProductId = id });
			return list;
		}
	}

	public class InAppBillingServiceConnection
	{
		internal static readonly List<string> owned = new List<string> ();

		public InAppBillingServiceConnection (Activity activity, string publicKey) { }

		public event Action OnConnected;
		public InAppBillingHandler BillingHandler { get; private set; }

		public void Connect ()
		{
			BillingHandler = new InAppBillingHandler ();
			OnConnected?.Invoke ();
		}

		/// <summary>For tests only: the store reports the product as bought.</summary>
		public static void SetOwnedForTest (string productId, bool isOwned)
		{
			owned.Remove (productId);
			if (isOwned) owned.Add (productId);
		}
	}

	public class Resource
	{
		public class String
		{
			public static int library_name;
		}
	}
}
