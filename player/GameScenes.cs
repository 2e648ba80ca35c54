// Builders of the loading scene and the two round scenes. The shared round pieces come from BuildRound
// (GameRound.cs) and the prefabs from RoundPieces (GamePieces.cs), so a challenge builder can reuse them.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>Temp_Loading: GameLoad_Type_01 parses the map on top of the window stack and loads the round (or,
	/// when the map is missing, goes back to the scene below).</summary>
	static void BuildTempLoading()
	{
		Add<GameLoad_Type_01>(Obj("GameLoad"));
	}

	/// <summary>Game_Type_01, the stage round: GameManager and MapLoader on one object with the board, timer and
	/// tutorials below it, the goal dialog and mission panel prefabs, and the (hidden) success and fail panels.</summary>
	static void BuildGame1()
	{
		GameObject managerObj = Obj("GameManager", null, "GameManager");
		GameManager gm = Add<GameManager>(managerObj);
		MapLoader loader = Add<MapLoader>(managerObj);
		Round r = BuildRound(managerObj);
		r.board.gameManager = gm;

		gm.gameBoard = r.board;
		gm.tutorialManager = r.tutorials;
		gm.cutAniscript = r.cut;
		gm.timer = r.timer;
		gm.itemManager = r.items;
		gm.inputManager = r.input;
		gm.pause = r.pause;
		gm.otherItem = r.skills;
		gm.timerguage = r.timerGauge;
		gm.mission = r.mission;
		gm.missionpanelipad = gm.missionpaneliphone = gm.missionpanelnormal = r.missionPanel;
		gm.missionPrefab = MissionDialogPrefab();
		gm.successPanel = SuccessPanel(r.ui);
		gm.failPanel = FailPanel(r.ui);

		loader.tutManager = r.tutorials;
		loader.board = r.board;
		loader.timer = r.timer;
		loader.mainCam = r.mainCam;
		loader.subCam = r.subCam;
		loader.background = r.background;
		loader.chloryPrefab = r.pieces.cells[CellBase.Character.CHLORY];
		loader.astralPrefab = r.pieces.cells[CellBase.Character.ASTRAL];
		loader.fattyPrefab = r.pieces.cells[CellBase.Character.FATTY];
		loader.nucliaPrefab = r.pieces.cells[CellBase.Character.NUCLIA];
		loader.mivoliaPrefab = r.pieces.cells[CellBase.Character.MIVOLIA];
		loader.raddyPrefab = r.pieces.cells[CellBase.Character.RADDY];
		loader.neutralityPrefab = r.pieces.cells[CellBase.Character.NEUTRALITY];
		loader.wallPrefab = r.pieces.wall;
		loader.switchPrefab = r.pieces.sw;
		loader.appearParticle = r.pieces.appear;
		loader.appearParticleBomb = r.pieces.appearBomb;
	}

	static void BuildGame2()
	{
	}

	/// <summary>The goal dialog: goal text, level, difficulty icons, the four skill slots with their buy buttons, and
	/// OK (spends a sunlight and starts play) and Exit (back to the map).</summary>
	static GameObject MissionDialogPrefab()
	{
		GameObject go = Obj("MissionDialog");
		MissionDialog dialog = Add<MissionDialog>(go);
		Clip(go, "StartPopupAni", 0.5f);
		Clip(go, "StartPopupAni_disappear", 0.5f);
		dialog.ani = go.GetComponent<Animation>();
		dialog.back = Add<TweenAlpha>(Obj("Back", go));
		dialog.indexLabel = Label("Level", go);
		dialog.missionLabel = Label("Goal", go);
		dialog.rateIcon = new GameObject[5];
		for (int i = 0; i < 5; i++)
			dialog.rateIcon[i] = Sprite("Difficulty" + (i + 1), go, "difficulty").gameObject;
		dialog.skillUIs = new StartPopupSkillUI[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Obj("SkillSlot" + (i + 1), go);
			StartPopupSkillUI ui = dialog.skillUIs[i] = Add<StartPopupSkillUI>(slot);
			ui.skillGroupId = (i + 1).ToString();
			ui.activeObj = Obj("Active", slot);
			ui.lockObj = Sprite("Locked", slot, "skill_lock").gameObject;
			ui.banObj = Sprite("Banned", slot, "skill_ban").gameObject;
			ui.plusIcon = Button("Buy" + (i + 1), ui.activeObj, ui, "BuyItem").gameObject;
			ui.countLabel = Label("Count", ui.activeObj);
		}
		Button("OK", go, dialog, "OKFunction");
		Button("Exit", go, dialog, "ButtonExitClick");
		return Engine.Prefab(go);
	}

	/// <summary>The clear panel: StageClear (stars, mission checks, coin count, chest) with StageSuccessPanel and its
	/// Next / Replay / Exit buttons on a child.</summary>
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
		clear.panel = Obj("Panel", go);
		Clip(clear.panel, "stageSuccess", 1f);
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
		Label("Failed", go, "Stage failed");
		fail.btncolor = Sprite("NextColor", go, "btn_next");
		fail.coin = Sprite("SkipCoin", go, "coin").gameObject;
		fail.btnReplay = Button("Replay", go, fail, "ButtonReplayClick");
		fail.btnExit = Button("Exit", go, fail, "ButtonExitClick");
		fail.btnNext = Button("Next", go, fail, "ButtonNextClick");
		fail.btnFacebook = Add<UIButton>(Obj("Facebook", go));
		GameObject ad = Obj("VideoAd", go);
		RewardAdsControl ads = fail.adButton = Add<RewardAdsControl>(ad);
		ads.coinRewardObj = Sprite("AdCoin", ad, "coin").gameObject;
		ads.sunRewardObj = Sprite("AdSunlight", ad, "sun").gameObject;
		ads.showAnimation = Clip(ad, "Video Ads Active", 0.5f);
		Button("WatchAd", ad, ads, "ShowVideo");
		go.SetActive(false);
		return go;
	}
}
