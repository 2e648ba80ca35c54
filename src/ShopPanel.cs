/*
 * Runs a shop window where each item button opens a confirm dialog, and the yes callback starts a
 * purchase through BuyingManager by product id. The clicked flag allows only one dialog or
 * purchase at a time. It is cleared on enable, on the dialog's No, on Later, on app pause and five
 * seconds after any purchase starts. A free-sunlight entry shows only while the player isn't
 * logged in to Facebook and hasn't got reward 0, and a Facebook login refreshes that entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShopPanel : WindowView
{
	public GameObject freeSunlightGo;
    private bool clicked;

    private void OnEnable()
    {
	    clicked = false;
        UpdateDisplay();
	    Analytics.instance.SendEvent ("UI", "Open Shop", SceneManager.GetActiveScene().name, 0);
    }

    private void OnDisable()
    {
        // Calls DisabledShopPopup only when a DialogManager object exists in the scene at that
        // moment.
        if (FindObjectOfType(typeof(DialogManager)) != null) {
            Singleton<DialogManager>.Instance.DisabledShopPopup();
        }
    }

    public void UpdateDisplay()
    {
	    clicked = false;
	    bool showFree = !Singleton<FacebookManager>.Instance.isLogin && !PreferencesManager.GetFacebookReward (0);
	    freeSunlightGo.SetActive (showFree);
    }
	
    private void ShowCantUseItem() {
		Singleton<DialogManager>.Instance.ShowOkDialog("ShopItem10_already1", Cancel);
    }

    private void ShowDialog(string text, System.Action function)
    {
        // Passing Cancel as the No callback clears clicked when the player declines.
        Singleton<DialogManager>.Instance.ShowYesNoDialog(text, function, Cancel, null);
    }

    private void OnApplicationPause(bool isPause) {
        clicked = false;
    }

    private void Cancel()
    {
	    clicked = false;
    }

	private void Buy1() {
		// Cancel runs after five seconds whether or not the purchase reports back, so the item
		// buttons unlock again.
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin1");
    }

    private void Buy2() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin2");
    }

    private void Buy3() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin3");
    }

    private void Buy4() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin4");
    }

    private void Buy5() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin5");
    }
    private void Buy6() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("coin6");
    }
    private void Buy7() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("sunlight1");
    }
    private void Buy8() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("sunlight2");
    }
    private void Buy9() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("sunlight3");
    }
    private void Buy10() {
		Invoke("Cancel", 5f);
    	BuyingManager.instance.BuyItem("sunlight4");
    }

	private void BuyFree ()
	{
		Invoke("Cancel", 5f);
		
		Analytics.instance.SendEvent("Social", "Shop Connect Facebook Try");
		Singleton<FacebookManager>.Instance.Login(UpdateDisplay);
	}
	
	public void Item1Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem1", Buy1);
        }
	}
	
	public void Item2Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem2", Buy2);
		}
	}
	
	public void Item3Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem3", Buy3);
		}
	}
	
	public void Item4Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem4", Buy4);
		}
	}
	
	public void Item5Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem5", Buy5);
		}
	}
	
	public void Item6Click()
	{
		if (!clicked) {
			clicked = true;
			ShowDialog("ShopItem6", Buy6);
		}
	}
	
	public void Item7Click()
	{
		if (!clicked) {
			clicked = true;
			// Item 7 is offered only when sunlightitem is exactly 1, and any other value shows the
			// ShopItem10_already1 dialog instead.
			if (StaticManager.sunlightitem != 1)
				ShowCantUseItem();
			else
				ShowDialog("ShopItem7", Buy7);
		}	
	}
	public void Item8Click()
	{
		if (!clicked) {
			clicked = true;
			// A value of 3 refuses the item, and a value of 2 shows a different dialog text but
			// still runs the same purchase.
			if (StaticManager.sunlightitem == 3)
				ShowCantUseItem ();
			else if (StaticManager.sunlightitem == 2)
				ShowDialog ("ShopItem8_again", Buy8);
			else
				ShowDialog ("ShopItem8", Buy8);
		}	
	}
	public void Item9Click()
	{
		if (!clicked) {
			clicked = true;
			if (StaticManager.sunlightitem == 3)
				ShowCantUseItem ();
			else if (StaticManager.sunlightitem == 2)
				ShowDialog ("ShopItem9_again", Buy9);
			else
				ShowDialog ("ShopItem9", Buy9);
		}
	}
	public void Item10Click()
	{
		if (!clicked) {
			clicked = true;
			if (StaticManager.sunlightitem == 3)
				ShowCantUseItem ();
			else if (StaticManager.sunlightitem == 2)
				ShowDialog ("ShopItem10_already2", Buy10);
			else
				ShowDialog ("ShopItem10", Buy10);
		}	
	}

	public void ItemFreeClick ()
	{
		if (!clicked) {
			// Rechecks the same condition as UpdateDisplay, so a click does nothing once the entry
			// should be hidden. clicked is set only when the free flow actually starts.
			bool activeFree = !Singleton<FacebookManager>.Instance.isLogin && !PreferencesManager.GetFacebookReward(0);
			if (activeFree) {
				clicked = true;
				BuyFree ();
			}
		}
	}

    public void Later() {
	    clicked = false;
	    Close();
    }
}
