// Stand-in for the Unibill in-app purchase plugin (the store billing behind BillingController).
// There is no store here, so nothing can be paid: every purchase is answered as failed
// (FailureReason.PAYMENT_FAILED), unless a test's own call to PayNextPurchase lets the next one
// pass. Nothing else (no setting, key or start) makes a purchase pass.
using System.Collections.Generic;

namespace Unibill
{
	public enum FailureReason
	{
		USER_CANCELLED,
		PAYMENT_FAILED,
		UNKNOWN_PRODUCT,
		NOT_INITIALISED
	}

	public delegate void PurchaseCompleteHandler(string productId, string receipt);

	public delegate void PurchaseFailedHandler(string productId, FailureReason reason);

	public static class Billing
	{
		private static readonly List<string> mProducts = new List<string>();
		private static bool mInitialised;
		private static string mNextReceipt;

		public static event PurchaseCompleteHandler onPurchaseComplete;
		public static event PurchaseFailedHandler onPurchaseFailed;

		public static bool Initialised
		{
			get { return mInitialised; }
		}

		// Replaces the products the store sells.
		public static void Initialise(IEnumerable<string> productIds)
		{
			mProducts.Clear();
			if (productIds != null)
			{
				foreach (string id in productIds)
				{
					if (!string.IsNullOrEmpty(id) && !mProducts.Contains(id))
					{
						mProducts.Add(id);
					}
				}
			}
			mInitialised = true;
		}

		// Answers at once through onPurchaseComplete or onPurchaseFailed.
		public static void initiatePurchase(string productId)
		{
			if (!mInitialised)
			{
				Fail(productId, FailureReason.NOT_INITIALISED);
				return;
			}
			if (productId == null || !mProducts.Contains(productId))
			{
				Fail(productId, FailureReason.UNKNOWN_PRODUCT);
				return;
			}
			if (mNextReceipt == null)
			{
				Fail(productId, FailureReason.PAYMENT_FAILED);
				return;
			}
			string receipt = mNextReceipt;
			mNextReceipt = null;
			PurchaseCompleteHandler handler = onPurchaseComplete;
			if (handler != null)
			{
				handler(productId, receipt);
			}
		}

		// For tests only: the next purchase of a known product completes with this receipt.
		public static void PayNextPurchase(string receipt)
		{
			mNextReceipt = receipt;
		}

		private static void Fail(string productId, FailureReason reason)
		{
			UnityEngine.Debug.Log("Unibill: purchase of " + productId + " failed: " + reason);
			PurchaseFailedHandler handler = onPurchaseFailed;
			if (handler != null)
			{
				handler(productId, reason);
			}
		}
	}
}
