// The first scene's user-interface objects that live through scene loads (status bar, dialogs, services).
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static void BuildPersistentUi()
	{
		// Services the scripts reach through their static instance or Singleton<T>.
		GameObject services = Persistent(Obj("Services"));
		Add<Analytics>(services).ga = Add<GoogleAnalyticsV4>(services);
		Add<FacebookManager>(services);
		Add<AdManager>(services);
		Add<LeaderBoard>(services);
		Add<BuyingManager>(services);
		Add<BillingManager>(services);

		BuildStatusBar();
		BuildDialogs();
	}

	/// <summary>The status bar: coins, sunlight with its recharge timer, and stars (UIStatus, tag HeartManager).</summary>
	static void BuildStatusBar()
	{
		GameObject bar = Persistent(Obj("StatusBar", null, "HeartManager"));
		// Anchored at the top of the screen, in NGUI's pixels (720 to the screen's height of 10 units): StatusPanel slides
		// each panel in to y -30 or out of view to y 120.
		bar.transform.position = new Vector3(0f, 5f, 0f);
		bar.transform.localScale = Vector3.one * (10f / Screen.height);
		UIStatus status = Add<UIStatus>(bar);
		StatusPanel panel = Add<StatusPanel>(bar);

		// Panel 0 (coins) stays in a round; panels 1 (sunlight) and 2 (stars) show on the map only.
		GameObject coins = Obj("CoinPanel", bar);
		UILabel coinLabel = Label("Coins", coins);
		status.coinText = Add<NewIntAnimation>(coinLabel.gameObject);
		status.coinText.label = coinLabel;
		panel.coinani = Add<UISpriteAnimation>(Obj("CoinAni", coins));

		GameObject sun = Obj("SunlightPanel", bar);
		status.heartText = Label("Sunlight", sun);
		status.heartTimer = Label("SunlightTimer", sun);
		status.heartInfinte = Sprite("SunlightInfinite", sun, "sunlight_infinite").gameObject;
		status.heartInfinte.SetActive(false);
		panel.sunlightani = Add<UISpriteAnimation>(Obj("SunlightAni", sun));

		GameObject stars = Obj("StarPanel", bar);
		status.starText = Label("Stars", stars);

		panel.currencyPanel = new[] { coins.transform, sun.transform, stars.transform };
		panel.BtnShop = new[] {
			Button("ShopCoins", coins, panel, "ButtonShopClick").gameObject,
			Button("ShopSunlight", sun, panel, "ButtonShopClick").gameObject
		};
	}

	/// <summary>DialogManager with its "Dialog Window", whose container holds one view per dialog name.</summary>
	static void BuildDialogs()
	{
		GameObject root = Persistent(Obj("DialogManager"));
		DialogManager manager = Add<DialogManager>(root);
		GameObject windowObj = Obj("Dialog Window", root);
		Window window = Add<Window>(windowObj);
		window.windowName = "Dialog Window";
		PreloadedContainer container = Add<PreloadedContainer>(windowObj);
		window.container = container;
		typeof(DialogManager).GetField("dialogWindow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, window);

		newDialog_Ok ok = View<newDialog_Ok>("OK_Dialog", windowObj);
		ok.back = Back(ok);
		ok.message = Label("Message", ok.gameObject);
		Button("OK", ok.gameObject, ok, "OKFunction");

		newDialog_YesNo yesNo = View<newDialog_YesNo>("YesNo_Dialog", windowObj);
		yesNo.back = Back(yesNo);
		yesNo.message = Label("Message", yesNo.gameObject);
		Button("Yes", yesNo.gameObject, yesNo, "YesFunction");
		Button("No", yesNo.gameObject, yesNo, "NoFunction");

		newDialog_Reward reward = View<newDialog_Reward>("Skill_reward_dialog", windowObj);
		reward.back = Back(reward);
		reward.skillicon = Sprite("Icon", reward.gameObject);
		reward.reward = Label("Reward", reward.gameObject);
		reward.message = Label("Message", reward.gameObject);
		Button("OK", reward.gameObject, reward, "OKFunction");

		newDialog_Skillunlock unlock = View<newDialog_Skillunlock>("Skill_unlock_dialog", windowObj);
		unlock.back = Back(unlock);
		unlock.skillicon = Sprite("Icon", unlock.gameObject);
		unlock.skillTitle = Label("Title", unlock.gameObject);
		unlock.skillMessage = Label("Message", unlock.gameObject);
		unlock.skillprice = Label("Price", unlock.gameObject);
		Button("OK", unlock.gameObject, unlock, "OKFunction");

		newDialog_NeedSunlight need = View<newDialog_NeedSunlight>("NoSunlight_popup", windowObj);
		need.back = Back(need);
		need.panel = Add<TweenScale>(Obj("Panel", need.gameObject));
		need.panel.duration = 0.3f;
		LocalizedLabel("Message", need.gameObject, "No_Heart_LevelSelection");
		Button("Buy", need.gameObject, need, "ShopFunction");
		Button("Later", need.gameObject, need, "LaterFunction");

		newDialog_Login login = View<newDialog_Login>("Login_popup", windowObj);
		LocalizedLabel("Message", login.gameObject, "Login_Popup");
		Button("Login", login.gameObject, login, "Login");
		Button("Later", login.gameObject, login, "Later");

		ShopPanel shop = View<ShopPanel>("Shop_Popup", windowObj);
		for (int i = 1; i <= 10; i++)
			Button("Item" + i, shop.gameObject, shop, "Item" + i + "Click");
		shop.freeSunlightGo = Button("ItemFree", shop.gameObject, shop, "ItemFreeClick").gameObject;
		Button("Close", shop.gameObject, shop, "Later");

		// BuyDialog takes the skill table in its field initialiser, so the table is read before the dialog is made.
		XmlSerializeCollection.Load("skill", "Data/skill", typeof(SkillDataXml));
		BuyDialog buy = View<BuyDialog>("Buy_Dialog", windowObj);
		int[] counts = { 1, 5, 10 };
		for (int i = 0; i < 3; i++)
		{
			int index = i;
			// The option index is the button's parameter, as set in the inspector.
			UIButton option = CallButton("Pack" + counts[i], buy.gameObject, () => buy.Select(index));
			buy.skillImgs[i] = Sprite("Skill", option.gameObject);
			buy.priceLabels[i] = Label("Price", option.gameObject);
		}
		Button("Close", buy.gameObject, buy, "Close");

		MoreGamesDialog more = View<MoreGamesDialog>("MoreGames_Dialog", windowObj);
		more.back = Back(more);
		Button("MoreGames", more.gameObject, more, "ShowMoreGame");
		Button("Close", more.gameObject, more, "Close");

		FacebookDialog facebook = View<FacebookDialog>("Facebook_Dialog", windowObj);
		facebook.textLabel = Label("Text", facebook.gameObject);
		Button("Submit", facebook.gameObject, facebook, "OnSubmit");
		Button("Close", facebook.gameObject, facebook, "Close");

		WindowView progress = View<WindowView>("Progress", windowObj);
		progress.dim = Sprite("Dim", progress.gameObject);
		Label("Message", progress.gameObject, "...");
		// The overlay closes itself through DialogManager when its time is up, so it can be shown again.
		Add<DestroyObject>(progress.gameObject).clearProgressCache = true;

		container.list = new GameObject[windowObj.transform.childCount];
		for (int i = 0; i < container.list.Length; i++)
			container.list[i] = windowObj.transform.GetChild(i).gameObject;
	}

	/// <summary>A dialog view under the window, hidden until its container hands it out.</summary>
	static T View<T>(string name, GameObject window) where T : WindowView
	{
		GameObject go = Obj(name, window);
		go.SetActive(false);
		return Add<T>(go);
	}

	/// <summary>The backdrop that a dialog fades in and out.</summary>
	static TweenAlpha Back<T>(T view) where T : WindowView
	{
		TweenAlpha back = Add<TweenAlpha>(Sprite("Back", view.gameObject).gameObject);
		back.from = 0f;
		back.duration = 0.3f;
		return back;
	}
}
