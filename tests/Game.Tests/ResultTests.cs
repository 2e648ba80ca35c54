/*
 * Drives a stage round to its end as a player would, then checks what the clear, fail, skip,
 * rewarded-ad, pause, review and last-level paths save and load. PlayLevel boots, opens the level
 * and dismisses the goal dialog. Capture then ends the round through the board's own capture, and
 * Click and Next work the panels. Scores, coins, sunlight and failed counts are read back from
 * saved prefs and the static session state. Each test is followed by Dispose, which puts the
 * session's failed counts back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>The end of a stage round and the pause menu: clear, fail, skip, rewarded ad, pause, review, more games.</summary>
public class ResultTests : System.IDisposable
{
	// Fails raise the session's failed counts (easy mode after enough): other tests must not inherit them.
	readonly int[] failed = (int[])StaticManager.failedcount.Clone();

	/// <summary>
	/// xUnit builds a new instance for each test and disposes it afterwards, so every test gets
	/// back the failed counts that were cloned when its instance was built.
	/// </summary>
	public void Dispose()
	{
		StaticManager.failedcount = failed;
	}

	/// <summary>Boots to the map, then loads the level as the map's level button does, and taps the goal dialog's OK.</summary>
	static void PlayLevel(int level, int coins = 0)
	{
		// Steps at most 300 frames until the map is loaded, so a boot that never reaches it cannot
		// hang the test.
		Scenes.Start(null, 0);
		for (int i = 0; i < 300 && Engine.loadedScene != "StageSelection"; i++) Engine.Step();
		PreferencesManager.SetCoin(coins);
		// A negative saved score is raised to 0 both in the prefs and in the session's levelscore
		// array, so the level counts as reached before it is loaded.
		if (Score(level) < 0) PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level), StaticManager.levelscore[level] = 0);
		StaticManager.gameType = GameType.Stage;
		WindowData data = new WindowData("Temp_Loading");
		// The folder number comes from (level + 14) / 15 in integer division. Level 1 gives c1_1,
		// level 16 gives c2_16 and level 105 gives c7_105.
		data.Add("sMapPath", "Maps/Chlory/c" + (level + 14) / 15 + "_" + level);
		data.Add("iLevelIndex", level);
		WindowManager.Instance.LoadLevel(data);
		Engine.Run(2f);
		Click("OK");
		Engine.Run(2f);
	}

	/// <summary>
	/// Commands.Run returns null when a command is accepted and a message otherwise, such as "no
	/// active object PauseExit". A click on an object that is not showing therefore fails the test.
	/// </summary>
	static void Click(string name)
	{
		Assert.Null(Commands.Run("click " + name, TextWriter.Null));
	}

	/// <summary>Leaves the clear panel by Next once its count-up is over: a first 3-star clear waits for the chest.</summary>
	static void Next()
	{
		// Six seconds lets the count-up finish. The chest must then be showing, because Click
		// fails on an inactive object, so Next fits only a clear that brings the chest.
		Engine.Run(6f);
		Click("Chest");
		Engine.Run(1f);
		Click("Next");
		Engine.Run(0.5f);
	}

	/// <summary>Wins (every other cell becomes the player's) or loses (the player's cells become the enemy's) through the
	/// board's own capture, then lets the round end.</summary>
	static void Capture(bool win)
	{
		// On a win every non-player cell becomes CHLORY. On a loss every player cell becomes
		// MIVOLIA. Either way one side is left with no cells, and 2.5 s lets the round end.
		GameBoard board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		foreach (CellBase c in board.GetAllCells())
			if ((c.tribe == CellBase.Tribe.CHLORY) != win)
				board.ChangeToActiveCell(c, win ? CellBase.Tribe.CHLORY : CellBase.Tribe.MIVOLIA,
					win ? CellBase.Character.CHLORY : CellBase.Character.MIVOLIA, 3, null, -1f);
		Engine.Run(2.5f);
	}

	/// <summary>
	/// Reads the saved score under the level's signature. The tests below show -1 for a level not
	/// yet opened and 0 for one opened but not cleared.
	/// </summary>
	static int Score(int level)
	{
		return PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(level));
	}

	static string Text(string path)
	{
		return Commands.Find(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void ClearingLevel1SavesStarsCoinsAndTheNextLevelAndNextStartsLevel2()
	{
		PlayLevel(1);
		Capture(true);
		Assert.NotNull(Commands.Find("SuccessPanel"));
		// Right after the capture the count-up has not reached the stars yet.
		Assert.Null(Commands.Find("Star1"));

		Click("Next");	// during the count-up a tap only hurries it: three stars, 5 coins, and the first 3-star clear's chest
		Assert.Equal("Game_Type_01", Engine.loadedScene);
		foreach (string star in new[] { "Star1", "Star2", "Star3" }) Assert.NotNull(Commands.Find(star));
		Assert.Equal("x5", Text("SuccessPanel/Coins"));
		Assert.Equal("chest_wood_open", Commands.Find("Box").GetComponent<UISprite>().spriteName);
		Engine.Run(1f);
		Assert.Equal("x10", Text("ChestCoins"));
		// Worked total: the clear's 5 coins plus the chest's 10 gives 15, starting from the 0
		// coins PlayLevel set.
		Assert.Equal(15, StaticManager.coin);
		Assert.Equal("15", Text("StatusBar/CoinPanel/Coins"));
		Assert.Equal(3, Score(1));
		// Level 2 goes from -1 to 0, so it is opened but not yet cleared.
		Assert.Equal(0, Score(2));
		Assert.True(PreferencesManager.GetMissionSuccess(1));
		Assert.Equal(5, StaticManager.sunlight);	// the first clear gave the round's sunlight back

		Click("Next");
		Engine.Run(3f);
		Assert.Equal("Game_Type_01", Engine.loadedScene);
		Assert.Equal(2, GameManager.instance.levelData.levelIndex);
		Assert.NotNull(Commands.Find("OK"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASecondClearOnThePanelCountsOnlyItsOwnStarsAndCoins()
	{
		PlayLevel(1);
		Capture(true);
		Engine.Run(6f);
		int coins = StaticManager.coin;

		// No mission met this time: no star and no coins.
		GameManager.instance.successPanel.GetComponent<StageClear>().SetClearData(new object[] { 0, 0, 0, 1, "", "", "" });
		Engine.Run(6f);
		Assert.Equal(coins, StaticManager.coin);
		Assert.Equal(3, Score(1));
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(4, "Game_Type_01")]
	[InlineData(0, "StageSelection")]
	public void AfterAFailReplayRestartsTheLevelWhenThereIsSunlight(int sunlight, string scene)
	{
		PlayLevel(2);
		// Kept so the replay can be shown to build a new GameManager, meaning the scene was loaded
		// again and not reused.
		GameManager before = GameManager.instance;
		int failed = StaticManager.failedcount[2];
		Capture(false);
		Assert.NotNull(Commands.Find("FailPanel"));
		// A fail raises the failed count of its level by one. This is why Dispose restores the
		// array.
		Assert.Equal(failed + 1, StaticManager.failedcount[2]);

		PreferencesManager.SetSunlight(sunlight);
		Click("Replay");
		Engine.Run(3f);
		Assert.Equal(scene, Engine.loadedScene);
		if (sunlight > 0)
		{
			Assert.NotSame(before, GameManager.instance);
			Assert.Equal(2, GameManager.instance.levelData.levelIndex);
			Assert.NotNull(Commands.Find("OK"));
		}
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(150)]
	[InlineData(99)]
	public void SkippingAFailedLevelCostsHundredCoins(int coins)
	{
		PlayLevel(11, coins);
		Capture(false);
		Assert.NotNull(Commands.Find("SkipCoin"));

		Click("Next");
		// 150 coins pay the 100: 50 are left, level 12 opens at score 0, the payment for 11 is
		// recorded and level 12 is loaded. 99 coins only bring the no-money message, with nothing
		// spent or opened.
		if (coins >= 100)
		{
			Click("Yes");
			Engine.Run(3f);
			Assert.Equal(coins - 100, StaticManager.coin);
			Assert.Equal(0, Score(12));
			Assert.True(PreferencesManager.GetLevelPayment(11));
			Assert.Equal(12, GameManager.instance.levelData.levelIndex);
		}
		else
		{
			Assert.Equal(Localization.Get("Next_button_Payment_Nomoney"), Text("OK_Dialog/Message"));
			Assert.Equal(coins, StaticManager.coin);
			Assert.Equal(-1, Score(12));
		}
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(RewardAdsControl.AdRewardType.Coin, ShowResult.Finished, 30, 0)]
	[InlineData(RewardAdsControl.AdRewardType.Heart, ShowResult.Skipped, 0, 1)]
	[InlineData(RewardAdsControl.AdRewardType.Coin, ShowResult.Failed, 0, 0)]
	public void TheRewardedAdGrantsCoinsOrSunlightUnlessItFailed(RewardAdsControl.AdRewardType type, ShowResult result, int coins, int sunlight)
	{
		PlayLevel(2);
		Capture(false);
		// Forces an offer, because the fail's own roll may offer nothing (see the pause test
		// below).
		GameManager.instance.failPanel.GetComponent<StageFailedPanel>().adButton.SetRewardType(type, 2);
		int sunBefore = StaticManager.sunlight;
		Engine.Run(0.5f);	// the offer's Active clip brings it into view
		// The finally resets the show result even if the click's assertion throws, so later tests
		// see Finished again.
		Advertisement.result = result;
		try { Click("WatchAd"); }
		finally { Advertisement.result = ShowResult.Finished; }

		Assert.Equal("rewardedVideo", Advertisement.shown[Advertisement.shown.Count - 1]);
		// The coins were 0 from PlayLevel, so a finished coin ad leaves exactly its 30. A skipped
		// heart ad still adds one sunlight, and a failed ad grants nothing and opens no reward
		// dialog.
		Assert.Equal(coins, StaticManager.coin);
		Assert.Equal(sunBefore + sunlight, StaticManager.sunlight);
		Assert.Equal(result != ShowResult.Failed, Commands.Find("Skill_reward_dialog") != null);
		Assert.Null(Commands.Find("VideoAd"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ThePauseMenuAndTheAdOfferAreOutOfViewUntilTheirClipsBringThemIn()
	{
		PlayLevel(2);
		// Before the menu is opened its exit button is out of view, so the click is refused with
		// this message.
		Assert.Equal("no active object PauseExit", Commands.Run("click PauseExit", TextWriter.Null));
		Click("PauseButton");
		Assert.Contains("button PauseExit", TextScreen.Show());
		Click("PauseButton");
		Engine.Run(0.5f);	// the close clip takes the menu out of view
		Assert.DoesNotContain("PauseExit", TextScreen.Show());

		Capture(false);
		RewardAdsControl ads = GameManager.instance.failPanel.GetComponent<StageFailedPanel>().adButton;
		Assert.False(ads.coinRewardObj.activeSelf || ads.sunRewardObj.activeSelf);	// this fail's roll offers nothing
		Assert.DoesNotContain("WatchAd", TextScreen.Show());
		ads.SetRewardType(RewardAdsControl.AdRewardType.Coin, 2);
		Engine.Run(0.5f);
		Assert.Contains("button WatchAd", TextScreen.Show());
		Assert.Empty(Engine.errors);
	}

	static Dictionary<Vector3, int> Seeds()
	{
		// Snapshots every cell's seed keyed by its position. Assert.Equal compares two such
		// dictionaries entry by entry.
		Dictionary<Vector3, int> seeds = new Dictionary<Vector3, int>();
		foreach (CellBase c in GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetAllCells())
			seeds[c.transform.position] = c.seed;
		return seeds;
	}

	[Fact]
	public void PauseFreezesTheBoardAndTheTimerAndResumeFreesThem()
	{
		PlayLevel(9);
		// Draws a link from the player cell at -4,0 to the cell near 0,2.5, so that seeds keep
		// changing while the round runs.
		Assert.Null(Commands.Run("down -4 0", TextWriter.Null));
		Assert.Null(Commands.Run("drag 0 1", TextWriter.Null));
		Assert.Null(Commands.Run("up 0 2.5", TextWriter.Null));
		Engine.Run(3f);

		Click("PauseButton");
		Dictionary<Vector3, int> seeds = Seeds();
		int time = GameManager.instance.timer.time;
		// Ten paused seconds must change neither the seeds nor the timer. After resuming, five
		// seconds must change both.
		Engine.Run(10f);
		Assert.Equal(seeds, Seeds());
		Assert.Equal(time, GameManager.instance.timer.time);

		Click("PauseButton");
		Engine.Run(5f);
		Assert.NotEqual(seeds, Seeds());
		Assert.True(GameManager.instance.timer.time > time);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData("PauseExit", "StageSelection", -1)]
	[InlineData("PauseReplay", "Game_Type_01", -1)]
	[InlineData("PauseSkip", "StageSelection", 0)]	// paid: the next level opens (not level 25)
	public void ThePauseMenuLeavesThroughTheBrokenSunlight(string button, string scene, int nextScore)
	{
		PlayLevel(9, 150);
		int failed = StaticManager.failedcount[9];
		Click("PauseButton");
		Click(button);
		Engine.Run(0.5f);
		Assert.Equal("Game_Type_01", Engine.loadedScene);	// the broken-sunlight animation runs first
		Engine.Run(3f);

		Assert.Equal(scene, Engine.loadedScene);
		// Every pause exit counts as a fail of level 9. Only the skip spends 100 of the 150 coins
		// and opens level 10.
		Assert.Equal(failed + 1, StaticManager.failedcount[9]);
		Assert.Equal(nextScore, Score(10));
		Assert.Equal(-1, Score(25));
		Assert.Equal(button == "PauseSkip" ? 50 : 150, StaticManager.coin);
		if (scene == "Game_Type_01") Assert.NotNull(Commands.Find("OK"));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheReviewIsRewardedWhenThePlayerComesBackFromTheStore()
	{
		PlayLevel(9);
		Capture(true);
		Next();
		int coins = StaticManager.coin;
		Click("Yes");
		Assert.Equal(StaticManager.androidReviewUrl, Application.openedUrls[Application.openedUrls.Count - 1]);
		// Opening the store alone does not grant the review. The reward waits until the app comes
		// back.
		Assert.False(PreferencesManager.GetReview());

		// Leaving and returning through the player's commands triggers the review reward: 100
		// coins and the reward dialog, still in the round's scene.
		Play.Run("away", "back");
		Assert.True(PreferencesManager.GetReview());
		Assert.Equal(coins + 100, StaticManager.coin);
		Assert.NotNull(Commands.Find("Skill_reward_dialog"));
		Assert.Equal("Game_Type_01", Engine.loadedScene);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ClearingTheLastLevelReturnsToTheMapWithTheMoreGamesDialog()
	{
		// Level 105 is the highest level the map files hold, so Next after its clear goes back to
		// the map.
		PlayLevel(105);
		Capture(true);
		Next();
		Assert.Equal("StageSelection", Engine.loadedScene);

		Click("MoreGames");
		Assert.Equal("http://play.google.com/store/search?q=pub:Example+Studio", Application.openedUrls[Application.openedUrls.Count - 1]);
		// The tap opens the store search and closes the dialog.
		Assert.Null(Commands.Find("MoreGames_Dialog"));
		Assert.Empty(Engine.errors);
	}
}
