// The end of a stage round and the pause menu: the clear panel (StageClear, StageSuccessPanel, chest), the
// fail panel (StageFailedPanel, rewarded ad) and the pause panel with its broken-sunlight animation.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>The pause button and panel: the panel's clips (tagged pause_Animation so pausing does not freeze them;
	/// their end events reach PausePanel through AnimationPause), tweens, sound, exit, replay and paid-skip buttons, and
	/// the broken-sunlight animation (tagged notPause) whose events leave or replay the round.</summary>
	static void BuildPause(Round r)
	{
		GameObject go = Obj("Pause", r.ui, "Pause");
		PausePanel panel = Add<PausePanel>(go);
		r.pause = Button("PauseButton", r.ui, panel, "ButtonPauseClick");
		panel.otherItem = r.skills;
		// The menu waits out of view: the open clips bring it in and the close clips take it out again, and its tween
		// (played back at start and after a close) puts it out of view at once.
		panel.uiback = Obj("PanelBack", go, "pause_Animation");
		panel.uiback.transform.localPosition = OutOfView;
		Add<AnimationPause>(panel.uiback);
		foreach (string clip in new[] { "pausePanelOpen", "pausePanelOpenChallenge" })
			Clip(panel.uiback, clip, 0.3f, Vector3.zero, 0.3f, "EndPauseAni");
		foreach (string clip in new[] { "pausePanelClose", "pausePanelCloseChallenge" })
			Clip(panel.uiback, clip, 0.3f, OutOfView, 0.3f, "EndRestartAni");
		panel.PanelBackTweener = Add<TweenPosition>(panel.uiback);
		panel.PanelBackTweener.from = OutOfView;
		panel.PanelBackTweener.duration = 0f;
		panel.PanelBackAlpha = Add<TweenAlpha>(Obj("Dim", go));
		panel.PanelTutorialAlpha = Add<TweenAlpha>(Obj("TutorialDim", go));
		panel.stageText = Obj("StageText", panel.uiback);
		panel.btnsound = Sprite("SoundIcon", panel.uiback);
		panel.uiBtnSound = Button("PauseSound", panel.uiback, panel, "ButtonMuteClick");
		Button("PauseExit", panel.uiback, panel, "ButtonExitClick");
		Button("PauseReplay", panel.uiback, panel, "ButtonReplayClick");
		Button("PauseSkip", panel.uiback, panel, "SkipFunction");
		GameObject broken = panel.brokenSunlightAni = Obj("BrokenSunlight", go, "notPause");
		Add<BrokeSunlightAni>(broken);
		Clip(broken, "brokenSunlight_exit", 1f, 0.3f, "SoundBroke", 1f, "EndExitAni");
		Clip(broken, "brokenSunlight_replay", 1f, 0.3f, "SoundBroke", 1f, "EndReplayAni");
		broken.SetActive(false);
	}

	/// <summary>The clear panel: StageClear (stars, mission checks, coin count, chest) with StageSuccessPanel and its
	/// Next / Replay / Exit buttons on a child, whose stageSuccess clip StageClear plays.</summary>
	static GameObject SuccessPanel(GameObject ui)
	{
		GameObject go = Obj("SuccessPanel", ui);
		StageClear clear = Add<StageClear>(go);
		clear.stars = new GameObject[3];
		clear.deadstars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			clear.stars[i] = Sprite("Star" + (i + 1), go, "star").gameObject;
			clear.deadstars[i] = Sprite("NoStar" + (i + 1), go, "star_empty").gameObject;
		}
		clear.LevelLabel = Label("Level", go);
		clear.defaultRewardLabel = Label("Coins", go);
		clear.mission1Label = Label("Mission1", go);
		clear.mission2Label = Label("Mission2", go);
		clear.mission3Label = Label("Mission3", go);
		clear.mission1check = Sprite("Check1", go);
		clear.mission2check = Sprite("Check2", go);
		clear.mission3check = Sprite("Check3", go);
		clear.missionSuccessSprite = "mission_success";
		clear.missionFailSprite = "mission_fail";
		clear.bubble = Add<ParticleSystem>(Obj("Bubble", go));
		GameObject treasure = Obj("Treasure", go);
		Clip(treasure, "TreasureIdle", 1f);
		Clip(treasure, "TreasureOpen", 0.5f);
		TreasureBox box = Add<TreasureBox>(treasure);
		clear.boxobject = box.box = Sprite("Box", treasure, "chest_wood_closed");
		Add<BoxCollider>(clear.boxobject.gameObject).enabled = false;
		Obj("lock", clear.boxobject.gameObject).SetActive(false);
		box.rewardGo = Obj("ChestReward", treasure);
		box.rewardLabel = Label("ChestCoins", box.rewardGo);
		Button("Chest", treasure, clear, "ButtonBoxClick");

		GameObject buttons = Obj("Buttons", go);
		StageSuccessPanel success = Add<StageSuccessPanel>(buttons);
		clear.panel = buttons;
		Clip(buttons, "stageSuccess", 1f, 0.3f, "SoundClear");
		success.parent = clear;
		success.box = box;
		success.btnNext = Button("Next", buttons, success, "ButtonNextClick");
		success.btnReplay = Button("Replay", buttons, success, "ButtonReplayClick");
		success.btnExit = Button("Exit", buttons, success, "ButtonExitClick");
		go.SetActive(false);
		return go;
	}

	/// <summary>The fail panel with Replay / Exit / Next (skip) buttons and the rewarded-ad offer.</summary>
	static GameObject FailPanel(GameObject ui)
	{
		GameObject go = Obj("FailPanel", ui);
		StageFailedPanel fail = Add<StageFailedPanel>(go);
		LocalizedLabel("Failed", go, "Stage_Failed");
		Clip(go, "stageFailed", 0.5f, 0.3f, "SoundBroke").playAutomatically = true;
		fail.btncolor = Sprite("NextColor", go, "btn_next");
		fail.coin = Sprite("SkipCoin", go, "coin").gameObject;
		fail.btnReplay = Button("Replay", go, fail, "ButtonReplayClick");
		fail.btnExit = Button("Exit", go, fail, "ButtonExitClick");
		fail.btnNext = Button("Next", go, fail, "ButtonNextClick");
		fail.btnFacebook = Add<UIButton>(Obj("Facebook", go));
		fail.adButton = AdOffer(go, "WatchAd");
		go.SetActive(false);
		return go;
	}

	/// <summary>The rewarded-ad offer of a result panel: out of view until SetRewardType plays its Active clip, which
	/// brings it in with the reward offered; its Inactive clip takes it out again.</summary>
	static RewardAdsControl AdOffer(GameObject panel, string button)
	{
		GameObject ad = Obj("VideoAd", panel);
		ad.transform.localPosition = OutOfView;
		RewardAdsControl ads = Add<RewardAdsControl>(ad);
		ads.coinRewardObj = Sprite("AdCoin", ad, "coin").gameObject;
		ads.sunRewardObj = Sprite("AdSunlight", ad, "sun").gameObject;
		ads.coinRewardObj.SetActive(false);	// SetRewardType shows the one offered
		ads.sunRewardObj.SetActive(false);
		ads.showAnimation = Clip(ad, "Video Ads Active", 0.5f, Vector3.zero);
		Clip(ad, "Video Ads Inactive", 0.5f, OutOfView);
		Button(button, ad, ads, "ShowVideo");
		return ads;
	}
}
