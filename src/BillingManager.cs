using UnityEngine;
using System;

/// <summary>
/// One-tap store purchase (the "no sunlight" popup). What the product gives is saved as in the
/// shop (BuyingManager.Grant); onSuccess runs only when the purchase is paid.
/// </summary>
public class BillingManager : MonoBehaviour {
	public static BillingManager instance = null;

	void Awake() {
		instance = this;
	}

	public void PurchaseItem(string productId, Action onSuccess) {
		Billing.Store.Purchase(productId, (string id, bool paid) => {
			if(!paid) {
				Debug.Log("Not paid: " + id);
				return;
			}
			BuyingManager.Grant(id);
			if(onSuccess != null) {
				onSuccess();
			}
		});
	}
}
