using UnityEngine;
using System;

/// <summary>
/// Shop purchases through the store. Only a paid purchase grants anything: coin packs add coins,
/// "sunlight1" fills the sunlight, "sunlight2"/"sunlight3" give free unlimited sunlight for 1/7
/// days (added to any time left), "sunlight4" makes it unlimited for good, and "chapter{n}" opens
/// the rock of chapter n.
/// </summary>
public class BuyingManager : MonoBehaviour {
	public static BuyingManager instance = null;

	static readonly string[] coinIds = { "coin1", "coin2", "coin3", "coin4", "coin5", "coin6" };
	static readonly int[] coinAmounts = { 100, 300, 600, 1300, 2800, 6000 };

	void Awake() {
		instance = this;
	}

	public void BuyItem(string productId) {
		Billing.Store.Purchase(productId, (string id, bool paid) => {
			if(!paid) {
				Debug.Log("Not paid: " + id);
				return;
			}
			Grant(id);
			StatusPanel status = (StatusPanel)FindObjectOfType(typeof(StatusPanel));
			if(status != null) {
				status.SendMessage("BuyItem", id);
			}
		});
	}

	public void BuyChapter(int chapter) {
		Billing.Store.Purchase("chapter" + chapter, (string id, bool paid) => {
			if(!paid) {
				Debug.Log("Not paid: " + id);
				return;
			}
			PreferencesManager.SetBuyHistory(true);
			PreferencesManager.PurchaseItem();
			OpenChapter(chapter);
		});
	}

	/// <summary>
	/// Gives back what was bought for good (unlimited sunlight, chapters). restoring stays set
	/// until the store answers; SettingPanel reports a failure if it is still set after 5 s.
	/// </summary>
	public void Restore() {
		StaticManager.restoring = true;
		Billing.Store.Restore((string[] ids) => {
			foreach(string id in ids) {
				int chapter;
				if(id == "sunlight4" && !PreferencesManager.GetHeartPerItemState()) {
					Grant(id);
				} else if(id.StartsWith("chapter") && int.TryParse(id.Substring(7), out chapter) && !PreferencesManager.GetRock(chapter)) {
					OpenChapter(chapter);
				}
			}
			StaticManager.restoring = false;
		});
	}

	void OpenChapter(int chapter) {
		GameObject chapterData = GameObject.FindGameObjectWithTag("ChapterData");
		if(chapterData != null) {
			chapterData.SendMessage("PaymentSuccess", chapter);
		} else {
			PreferencesManager.SetRock(chapter, true);
		}
	}

	/// <summary>
	/// Saves what a paid product gives; shared with BillingManager.
	/// </summary>
	public static void Grant(string productId) {
		PreferencesManager.SetBuyHistory(true);
		PreferencesManager.PurchaseItem();
		int coin = Array.IndexOf(coinIds, productId);
		if(coin >= 0) {
			PreferencesManager.SetCoin(PreferencesManager.GetCoin() + coinAmounts[coin]);
		} else if(productId == "sunlight1") {
			PreferencesManager.SetSunlight(PreferencesManager.GetMaxSunlight());
		} else if(productId == "sunlight2" || productId == "sunlight3") {
			DateTime from = StaticManager.itemEndTime > DateTime.Now ? StaticManager.itemEndTime : DateTime.Now;
			PreferencesManager.SetItemEndTime(from.AddDays(productId == "sunlight2" ? 1 : 7));
			PreferencesManager.SetHeartItemState(true);
			PreferencesManager.SetSunlight(PreferencesManager.GetMaxSunlight());
		} else if(productId == "sunlight4") {
			PreferencesManager.SetHeartPerItemState(true);
			PreferencesManager.SetSunlight(PreferencesManager.GetMaxSunlight());
		} else {
			Debug.LogWarning("Unknown product " + productId);
			return;
		}
		GameObject heart = GameObject.FindGameObjectWithTag("HeartManager");
		if(heart != null) {
			heart.SendMessage("RefreshText", SendMessageOptions.DontRequireReceiver);
		}
	}
}
