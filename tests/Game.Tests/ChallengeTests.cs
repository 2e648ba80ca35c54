/*
 * Drives the challenge mode from end to end. Each test boots the game, stores a saved run through
 * PreferencesManager and reaches a round through StartFromMap or Play. It then forces a win, a
 * loss or a time up and checks the dialogs, labels, StaticManager fields and saved preferences
 * that follow. Click goes through Commands.Run, Capture rewrites cell tribes directly, and
 * Engine.Run advances game time so that windows can open between steps. All but the last test end
 * by asserting that Engine.errors is empty; the last calls the map loader directly instead of
 * playing.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The challenge run: started from the map's button, its levels, retries, time extensions and the end.</summary>
public class ChallengeTests
{
	/// <summary>Boots with the challenge open (and a saved run, if given), taps the map's challenge button and waits
	/// for the round.</summary>
	static void StartFromMap(int level = 1, int stars = 0)
	{
		// The saved run is stored after Scenes.Start and before the loop below steps the boot on,
		// so the values are in place before the map scene is reached.
		Scenes.Start(null, 0);
		PreferencesManager.SetChallengeConfirm(true);
		PreferencesManager.SetChallengeLevel(level);
		PreferencesManager.SetChallengeStar(stars);
		// The loop is capped at 300 steps, so a boot that never reaches the map ends the loop
		// instead of hanging the test run.
		for (int i = 0; i < 300 && Engine.loadedScene != "StageSelection"; i++) Engine.Step();
		Click("ChallengePlay");
		Engine.Run(3f);
	}

	/// <summary>A run started and playing: the goal panel's start (level 1 only), then the mission dialog's OK.</summary>
	static void Play(int level = 1, int stars = 0)
	{
		StartFromMap(level, stars);
		if (level == 1) Click("GoalStart");
		Engine.Run(2f);
		Click("MissionOK");
		Engine.Run(2f);
	}

	static void Click(string name)
	{
		// Any non-null result from Commands.Run fails the test at once, and TextWriter.Null throws
		// away whatever the command writes.
		Assert.Null(Commands.Run("click " + name, TextWriter.Null));
	}

	static GameBoard Board()
	{
		return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	/// <summary>Hands every cell of one tribe to another, as a capture does.</summary>
	static void Capture(CellBase.Tribe from, CellBase.Tribe to, CellBase.Character character)
	{
		// Board() is looked up again for each cell. Every cell still of tribe from goes through
		// ChangeToActiveCell, so one call turns a whole side, and the tests use it to force a win
		// or a loss.
		foreach (CellBase c in Board().GetAllCells())
			if (c.tribe == from) Board().ChangeToActiveCell(c, to, character, 0, null, -1f);
	}

	static string MapPath()
	{
		// Reads the LevelData carried by the top window of WindowManager, so it names the map of
		// the round just loaded.
		return ((LevelData)WindowManager.Instance.Peek().GetValue("LevelData")).mapPath;
	}

	[Fact]
	public void TheMapsChallengeButtonStartsARunAtItsGoalPanel()
	{
		StartFromMap();

		Assert.Equal("Game_Type_02", Engine.loadedScene);
		Assert.Equal(GameType.Challenge, StaticManager.gameType);
		Assert.StartsWith("Maps/Challenge/ch1_", MapPath());
		Assert.NotNull(Commands.Find("GoalPanel"));
		Assert.Equal("120", Commands.Find("TimeLeft").GetComponent<UILabel>().text);
		Assert.Contains(Board().GetAllCells(), c => c.tribe == CellBase.Tribe.CHLORY);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AClearedLevelLoadsTheNextRandomMap()
	{
		Play();
		string first = MapPath();
		Capture(CellBase.Tribe.MIVOLIA, CellBase.Tribe.CHLORY, CellBase.Character.CHLORY);
		// Seven seconds give the win time to register and the clear dialog time to open before the
		// asserts.
		Engine.Run(7f);

		Assert.NotNull(Commands.Find("ChallengeClear"));
		Assert.Equal(2, StaticManager.challengeLevel);
		// Missions 001 (win) and the time mission are done: two stars, and each added its 15 s bonus.
		Assert.Equal(2, StaticManager.challengeStar);
		// Worked through: 120 at the start, plus 15 for each of the two missions, gives 150.
		Assert.Equal(150, StaticManager.challengeTime);
		Click("ClearNext");
		Engine.Run(4f);

		Assert.Equal("Game_Type_02", Engine.loadedScene);
		Assert.StartsWith("Maps/Challenge/ch1_", MapPath());
		// The next level draws from the same ch1_ band, and here it must not repeat the map just
		// cleared.
		Assert.NotEqual(first, MapPath());
		Assert.Equal("2", Commands.Find("ChallengeMissionDialog(Clone)/Level").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ALostBoardOffersARetryForOneSunlight()
	{
		Play();
		string map = MapPath();
		int sunlight = StaticManager.sunlight;
		// Turning every own cell to the enemy loses the board. Because challengefail is still
		// below its limit, the end dialog offers a retry.
		Capture(CellBase.Tribe.CHLORY, CellBase.Tribe.MIVOLIA, CellBase.Character.MIVOLIA);
		Engine.Run(2f);

		Assert.NotNull(Commands.Find("ChallengeGameEnd"));
		Click("Retry");
		Engine.Run(2f);

		Assert.Equal(sunlight - 1, StaticManager.sunlight);
		// The retry costs one sunlight, counts one failure and reloads the same map instead of
		// drawing a new one.
		Assert.Equal(1, StaticManager.challengefail);
		Assert.Equal("Game_Type_02", Engine.loadedScene);
		Assert.Equal(map, MapPath());
		Assert.Contains(Board().GetAllCells(), c => c.tribe == CellBase.Tribe.CHLORY);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TimeUpOffersMoreTimeForCoins()
	{
		Play();
		PreferencesManager.SetCoin(300);
		Timer timer = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ChallengeManager>().timer;
		// The timer is set 50 units short of 120 × 100, so the 1.5 s run below ends it and the
		// time up dialog opens.
		timer.time = 120 * 100 - 50;
		Engine.Run(1.5f);

		Assert.NotNull(Commands.Find("ChallengeTimeup"));
		Click("Extend30");
		Engine.Run(1f);

		// Coins drop from 300 to 200, so Extend30 costs 100 here. The label then reads 29: the 30
		// added, less the 1 s run after the tap.
		Assert.Equal(200, StaticManager.coin);
		Assert.Null(Commands.Find("ChallengeTimeup"));
		Assert.Equal("29", Commands.Find("TimeLeft").GetComponent<UILabel>().text);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheEndOfARunShowsItsScoreAndTheBestAndSendsItToTheLeaderboard()
	{
		Play(3, 4);
		PreferencesManager.SetChallengeBestScore(2, 9);
		// At the failure limit a loss ends the run, so ChallengeFail opens in place of the retry
		// offer.
		StaticManager.challengefail = StaticManager.challengefailmax;
		Capture(CellBase.Tribe.CHLORY, CellBase.Tribe.MIVOLIA, CellBase.Character.MIVOLIA);
		Engine.Run(5f);

		Assert.NotNull(Commands.Find("ChallengeFail"));
		// Scores read as level × 100 + stars. The saved best (2, 9) shows 209, and this run at
		// level 3 with 4 stars shows 304, which beats it and becomes both the new best and the
		// last leaderboard entry.
		Assert.Equal("209", Commands.Find("BestScore").GetComponent<UILabel>().text);
		Assert.Equal("304", Commands.Find("ChallengeFail/Score").GetComponent<UILabel>().text);
		Assert.Equal(new[] { 3, 4 }, PreferencesManager.GetChallengeBestScore());
		Assert.Equal(new KeyValuePair<string, long>("challenge_best_score", 304), Social.scores[Social.scores.Count - 1]);
		Click("FinishExit");
		Engine.Run(3f);

		Assert.Equal("StageSelection", Engine.loadedScene);
		// After the exit the run is reset, in memory and in the saved preferences, to level 1, no
		// stars and 120.
		Assert.Equal(new[] { 1, 0, 120 }, new[] { StaticManager.challengeLevel, StaticManager.challengeStar, StaticManager.challengeTime });
		Assert.Equal(new[] { 1, 0, 120 },
			new[] { PreferencesManager.GetChallengeLevel(), PreferencesManager.GetChallengeStar(), PreferencesManager.GetChallengeTime() });
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void LeavingFromThePauseMenuResetsTheRun()
	{
		Play(2, 3);
		Click("PauseButton");
		// The pause menu's exit asks for confirmation, and Yes leaves the round.
		Click("PauseChallengeExit");
		Click("Yes");
		Engine.Run(3f);

		Assert.Equal("StageSelection", Engine.loadedScene);
		Assert.Equal(new[] { 1, 0, 120 }, new[] { StaticManager.challengeLevel, StaticManager.challengeStar, StaticManager.challengeTime });
		// The map's challenge button shows a new run, not the one left.
		Assert.Null(Commands.Find("ChallengeProgress"));
		Assert.NotNull(Commands.Find("ChallengeNew"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void EveryLevelOfALongRunGetsAMapOfItsBand()
	{
		// A fixed seed makes the 60 map draws come out the same on every run.
		Random.InitState(0);
		for (int level = 1; level <= 60; level++)
		{
			string path = ChallengeMaploader.GetChallengeMapPath(level);
			// Each path must name a resource that loads as a TextAsset and parses through
			// LevelData. The band checks cover only levels 1 and 2 and those past 25.
			Assert.NotNull(Resources.Load(path, typeof(TextAsset)));
			Assert.True(new LevelData(path, level).LoadLevelData(path), path);
			if (level <= 2) Assert.StartsWith("Maps/Challenge/ch1_", path);
			if (level > 25) Assert.StartsWith("Maps/Challenge/ch5_", path);
		}
	}
}
