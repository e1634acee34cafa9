using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Unibill;
using Unibill.Impl;

/// <summary>
/// Store billing of the shop's real-money items (price type 3, product id = bundleId); a component
/// on the controller object. The store (Unibill) takes the payment; a paid purchase is then sent
/// with its receipt to the pay server (NetGameEngine.httpAddress), which grants the gold and
/// answers the new gold total. Only the server's answer completes a purchase.
/// </summary>
public class BillingController : MonoBehaviour
{
	public enum STATE
	{
		IDLE,
		PURCHASING,
		// The pay server is not reached; the receipt is sent again.
		ERROR
	}

	public delegate void PurchaseResult(int value);

	// Called with the gold total after the purchase.
	public static event PurchaseResult onPurchaseComplete;
	// Called with the error: -4001 cancelled, -4003 timed out, -4000 the store failed, a positive
	// code from the pay server.
	public static event PurchaseResult onPurchaseFailed;

	public const int ERR_FAILED = -4000;
	public const int ERR_CANCELLED = -4001;
	public const int ERR_TIMEOUT = -4003;
	public const int MAX_SEND = 3;
	public const float RESEND_TIME = 5f;

	public STATE billingState = STATE.IDLE;

	// The account's billing number (SS_READUSER billing_n), sent with each receipt.
	public int randNum;

	private long iUid;
	private bool iInited = false;
	private Dictionary<string, float> iPrices = new Dictionary<string, float>();

	/// <summary>
	/// Called on each account load: the store gets the product ids of the shop list.
	/// </summary>
	public void Init(long uid)
	{
		iUid = uid;
		if (!iInited)
		{
			iInited = true;
			Billing.onPurchaseComplete += OnStorePurchased;
			Billing.onPurchaseFailed += OnStoreFailed;
		}

		iPrices = new Dictionary<string, float>();
		List<ShopItem>[] items = GameLoader.Instance().GetShopItems();
		if (items != null)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (items[i] == null)
				{
					continue;
				}
				for (int j = 0; j < items[i].Count; j++)
				{
					ShopItem item = items[i][j];
					if (item != null && !string.IsNullOrEmpty(item.bundleId) && !iPrices.ContainsKey(item.bundleId))
					{
						iPrices.Add(item.bundleId, item.price);
					}
				}
			}
		}
		Billing.Initialise(iPrices.Keys);
	}

	public void Purchase(string productId)
	{
		if (billingState != STATE.IDLE)
		{
			return;
		}
		billingState = STATE.PURCHASING;
		Billing.initiatePurchase(productId);
	}

	void OnDestroy()
	{
		if (iInited)
		{
			Billing.onPurchaseComplete -= OnStorePurchased;
			Billing.onPurchaseFailed -= OnStoreFailed;
		}
	}

	private void OnStorePurchased(string productId, string receipt)
	{
		StartCoroutine(SendReceipt(productId, receipt));
	}

	private void OnStoreFailed(string productId, FailureReason reason)
	{
		billingState = STATE.IDLE;
		Failed(reason == FailureReason.USER_CANCELLED ? ERR_CANCELLED : ERR_FAILED);
	}

	private IEnumerator SendReceipt(string productId, string receipt)
	{
		for (int i = 0; i < MAX_SEND; i++)
		{
			WWWForm form = new WWWForm();
			form.AddField("uid", iUid.ToString());
			form.AddField("productId", productId);
			form.AddField("receipt", receipt);
			form.AddField("billing_n", randNum.ToString());
			WWW w = new WWW(NetGameEngine.httpAddress + "purchase.php", form);
			yield return w;

			if (string.IsNullOrEmpty(w.error))
			{
				billingState = STATE.IDLE;
				// {"succ":0,"gold":total} or {"succ":code}
				Dictionary<string, object> answer = MiniJSON.jsonDecode(w.text) as Dictionary<string, object>;
				if (answer == null || !answer.ContainsKey("succ") || answer["succ"] == null)
				{
					Failed(ERR_FAILED);
				}
				else if (Convert.ToInt32(answer["succ"]) != 0)
				{
					Failed(Convert.ToInt32(answer["succ"]));
				}
				else if (!answer.ContainsKey("gold") || answer["gold"] == null)
				{
					Failed(ERR_FAILED);
				}
				else
				{
					float price = 0f;
					iPrices.TryGetValue(productId, out price);
					StartAppsFlayer.GetInstance().Recharge(productId, price.ToString());
					if (onPurchaseComplete != null)
					{
						onPurchaseComplete(Convert.ToInt32(answer["gold"]));
					}
				}
				yield break;
			}

			billingState = STATE.ERROR;
			yield return new WaitForSeconds(RESEND_TIME);
		}
		billingState = STATE.IDLE;
		Failed(ERR_TIMEOUT);
	}

	private void Failed(int error)
	{
		if (onPurchaseFailed != null)
		{
			onPurchaseFailed(error);
		}
	}
}
