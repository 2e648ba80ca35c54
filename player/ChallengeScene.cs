// Builder of the challenge round (Game_Type_02): ChallengeManager and ChallengeMaploader on the GameManager object
// beside the shared round pieces (BuildRound), the goal panel, the mission dialog prefab and the (hidden) clear,
// retry, time-up and final panels.
using UnityEngine;

public static partial class Scenes
{
	static void BuildChallenge()
	{
		GameObject managerObj = Obj("GameManager", null, "GameManager");
		ChallengeManager cm = Add<ChallengeManager>(managerObj);
		ChallengeMaploader loader = Add<ChallengeMaploader>(managerObj);
		Round r = BuildRound(managerObj);
		r.board.challengeManager = cm;

		cm.board = r.board;
		cm.cutAniScript = r.cut;
		cm.timer = r.timer;
		cm.itemManager = r.items;
		cm.inputManager = r.input;
		cm.pause = r.pause;
		cm.otherItem = r.skills;
		cm.mission = r.mission;
		cm.missionpanelipad = cm.missionpaneliphone = cm.missionpanelnormal = r.missionPanel;
		cm.missionPrefab = ChallengeMissionDialogPrefab();
		cm.goalPanel = ChallengeGoalPanel(r.ui, cm);
		cm.stageClear = ChallengeClearPanel(r.ui);
		cm.stageEndPrefab = ChallengeRetryPanel(r.ui);
		cm.stageTimeUpPrefab = ChallengeTimeupPanel(r.ui);
		cm.stageFinish = ChallengeFinishPanel(r.ui);

		// The challenge pause menu leaves through ButtonChallengeExit (the run is reset); it has no replay or skip.
		PausePanel pausePanel = r.ui.GetComponentInChildren<PausePanel>();
		foreach (string stageOnly in new[] { "PauseExit", "PauseReplay", "PauseSkip" })
			pausePanel.uiback.transform.Find(stageOnly).gameObject.SetActive(false);
		Button("PauseChallengeExit", pausePanel.uiback, pausePanel, "ButtonChallengeExit");

		loader.board = r.board.gameObject;
		loader.titleObj = Obj("Title", r.ui);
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
		loader.switchPrefab = r.pieces.switchButton;
		loader.appearParticle = r.pieces.appear;
		loader.appearParticleBomb = r.pieces.appearBomb;
		SetTutorialPrefabs(loader);
	}

	/// <summary>The goal panel shown on level 1: the best run so far (ChallengeRank) and the start button.</summary>
	static GameObject ChallengeGoalPanel(GameObject ui, ChallengeManager cm)
	{
		GameObject go = Obj("GoalPanel", ui);
		go.SetActive(false);
		LocalizedLabel("Goal", go, "Challenge_Goal");
		ChallengeRank rank = Add<ChallengeRank>(go);
		rank.bestLevelLabel = Label("BestLevel", go);
		rank.bestStarLabel = Label("BestStar", go);
		Button("GoalRank", go, rank, "ButtonRankClick");
		Button("GoalStart", go, cm, "Playready");
		return go;
	}

	/// <summary>The mission dialog before each level: missions with their time bonus, difficulty, the sunlight price
	/// (level 1), OK, Exit and the leaderboard.</summary>
	static GameObject ChallengeMissionDialogPrefab()
	{
		GameObject go = Obj("ChallengeMissionDialog");
		ChallengeMissionDialog dialog = Add<ChallengeMissionDialog>(go);
		dialog.ani = Clip(go, "StartPopupChallenge", 0.5f);
		Clip(go, "StartPopupChallenge_disappear", 0.5f);
		dialog.back = Add<TweenAlpha>(Obj("Back", go));
		dialog.priceGo = Sprite("Price", go, "sun").gameObject;
		dialog.indexLabel = Label("Level", go);
		UILabel[] texts = new UILabel[3], times = new UILabel[3];
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Obj("Mission" + (i + 1), go);
			texts[i] = Label("Text", slot);
			times[i] = Label("Bonus", slot);
			stars[i] = Sprite("Star", slot, "time_star").gameObject;
		}
		dialog.mission1 = texts[0]; dialog.mission2 = texts[1]; dialog.mission3 = texts[2];
		dialog.mission1timeLabel = times[0]; dialog.mission2timeLabel = times[1]; dialog.mission3timeLabel = times[2];
		dialog.star1 = stars[0]; dialog.star2 = stars[1]; dialog.star3 = stars[2];
		dialog.rateIcon = new GameObject[5];
		for (int i = 0; i < 5; i++)
			dialog.rateIcon[i] = Sprite("Difficulty" + (i + 1), go, "difficulty").gameObject;
		Button("MissionOK", go, dialog, "OKFunction");
		Button("MissionExit", go, dialog, "ButtonExitClick");
		Button("MissionRank", go, dialog, "ShowLeaderBoard");
		return Engine.Prefab(go);
	}

	/// <summary>The clear panel: mission checks, stars (each with its medal clip), stars and time of the run, the
	/// rewarded-ad offer, Next (the next random map) and Exit (saves the run).</summary>
	static GameObject ChallengeClearPanel(GameObject ui)
	{
		GameObject go = Obj("ChallengeClear", ui);
		go.SetActive(false);
		ChallengeClear clear = Add<ChallengeClear>(go);
		clear.stars = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			clear.stars[i] = Sprite("Star" + (i + 1), go, "star").gameObject;
			Clip(Obj("medal " + (i + 1), clear.stars[i]), "medal", 0.5f);
		}
		clear.medalLabel = Count("RunStars", go);
		clear.timeLabel = Count("RunTime", go);
		clear.LevelLabel = Label("Level", go);
		clear.mission1Label = Label("Mission1", go);
		clear.mission2Label = Label("Mission2", go);
		clear.mission3Label = Label("Mission3", go);
		clear.mission1check = Sprite("Check1", go);
		clear.mission2check = Sprite("Check2", go);
		clear.mission3check = Sprite("Check3", go);
		clear.missionSuccessSprite = "mission_success";
		clear.missionFailSprite = "mission_fail";
		clear.panel = Obj("Panel", go);
		Clip(clear.panel, "stageSuccess_Challenge", 1f);
		clear.bubble = Add<ParticleSystem>(Obj("Bubble", go));
		clear.adButton = AdOffer(go, "ClearWatchAd");
		Button("ClearNext", go, clear, "ButtonNextClick");
		Button("ClearExit", go, clear, "ButtonExitClick");
		return go;
	}

	/// <summary>A lost board: a 5 s countdown to retry the level for one sunlight.</summary>
	static GameObject ChallengeRetryPanel(GameObject ui)
	{
		GameObject go = Obj("ChallengeGameEnd", ui);
		go.SetActive(false);
		ChallengeGameEnd end = Add<ChallengeGameEnd>(go);
		LocalizedLabel("Retry?", go, "Challenge_Retry");
		end.timer = Sprite("Countdown", go);
		end.ani = Add<Animator>(go);
		Button("Retry", go, end, "ButtonReplayClick");
		Button("RetrySkip", go, end, "FastForward");
		return go;
	}

	/// <summary>Time up: a 5 s countdown to buy 30 s (100 coins) or 60 s (250 coins) more.</summary>
	static GameObject ChallengeTimeupPanel(GameObject ui)
	{
		GameObject go = Obj("ChallengeTimeup", ui);
		go.SetActive(false);
		ChallengeTimeup timeup = Add<ChallengeTimeup>(go);
		LocalizedLabel("TimeUp", go, "Challenge_TimeUp");
		timeup.timer = Sprite("Countdown", go);
		timeup.ani = Add<Animator>(go);
		Button("Extend30", go, timeup, "ButtonReplay30Click");
		Label("Price30", go, "+30s: 100 coins");
		Button("Extend60", go, timeup, "ButtonReplay60Click");
		Label("Price60", go, "+60s: 250 coins");
		Button("ExtendSkip", go, timeup, "FastForward");
		return go;
	}

	/// <summary>The end of the run: level, stars and score counted up, the best run, the leaderboard and Exit. Its
	/// show clip brings out the bubbles and then the score (EndAni), as its animator's clip did.</summary>
	static GameObject ChallengeFinishPanel(GameObject ui)
	{
		GameObject go = Obj("ChallengeFail", ui);
		go.SetActive(false);
		ChallengeFail fail = Add<ChallengeFail>(go);
		fail.ani = Add<Animator>(go);
		Clip(go, "challengeFinish", 1f, 0.5f, "ShowParticle", 1f, "EndAni").playAutomatically = true;
		fail.best = Obj("Best", go);
		fail.best_level = Label("BestLevel", fail.best);
		fail.best_star = Label("BestStar", fail.best);
		fail.best_score = Label("BestScore", fail.best);
		fail.current_level = Count("Level", go);
		fail.current_star = Count("Stars", go);
		fail.current_score = Count("Score", go);
		fail.bubble = Add<ParticleSystem>(Obj("Bubble", go)).gameObject;
		Button("FinishRank", go, fail, "ButtonRankClick");
		Button("FinishExit", go, fail, "ButtonExitClick");
		return go;
	}

	/// <summary>A label whose number counts up (NewIntAnimation).</summary>
	static NewIntAnimation Count(string name, GameObject parent)
	{
		UILabel label = Label(name, parent, "0");
		NewIntAnimation count = Add<NewIntAnimation>(label.gameObject);
		count.label = label;
		return count;
	}
}
