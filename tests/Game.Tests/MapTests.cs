/*
 * Checks the map screen through its text rendering. Boot stores preferences and returns the screen
 * text; the tests then tap buttons, drag the map and run game time before matching labels, buttons
 * and dialogs in that text or finding objects by path. Cleared builds the preference lines that
 * give a span of levels a score and name the last one played, which is how the chapter tests set
 * how many stars the player holds. Some tests read or set PreferencesManager and StaticManager
 * directly to check saved times, sunlight recharge and chapter state. xUnit calls Dispose after
 * each test, so every test also ends with the error check.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

// The map screen: browsing and picking a level, opening the next chapter, the sunlight recharge and the dialogs.
public class MapTests : IDisposable
{
	// Nothing the map does may log an error or throw.
	public void Dispose()
	{
		Assert.Empty(Engine.errors);
	}

	static string Boot(params string[] prefs)
	{
		return Play.Boot(null, prefs);
	}

	static string[] Cleared(int first, int last, int stars)
	{
		// There is one line per level from first to last, plus one for the last level played.
		// Cleared(1, 15, 3) makes 16 lines: 15 scores of 3, then Chlory_Chlory_LastPlayLevel=15 at
		// the end.
		string[] prefs = new string[last - first + 2];
		for (int i = first; i <= last; i++)
			prefs[i - first] = "Chlory_LevelScore_c_Chlory_" + i + "=" + stars;
		prefs[prefs.Length - 1] = "Chlory_Chlory_LastPlayLevel=" + last;
		return prefs;
	}

	static void Click(string name)
	{
		// Command output goes to the console here, and a non-null result still fails the test.
		Assert.Null(Commands.Run("click " + name, Console.Out));
	}

	[Fact]
	public void FreshStartShowsLevelOneOpenAndLevelTwoLocked()
	{
		string screen = Boot();
		// Carriage returns are stripped so that the multi-line expectations match the screen text
		// whatever line endings it uses.
		Assert.Contains("button Level1\n  label Number: 1\n  sprite Current: current_level\n", screen.Replace("\r", ""));
		Assert.Contains("button Level2\n  sprite Lock: lock\n", screen.Replace("\r", ""));
		Assert.DoesNotContain("button Level16", screen);
	}

	[Fact]
	public void ADragAlongTheMapSpawnsTheNextChaptersLevels()
	{
		string[] prefs = Cleared(1, 15, 3);
		// Two more lines mark chapter 2 as open and give level 16 a score, yet the first screen
		// still lacks that level's button.
		Array.Resize(ref prefs, prefs.Length + 2);
		prefs[prefs.Length - 2] = "Chapter_open_1=1";
		prefs[prefs.Length - 1] = "Chlory_LevelScore_c_Chlory_16=0";
		Assert.DoesNotContain("Level16", Boot(prefs));
		// A drag to the right stops the camera at the map's start, the first level's place.
		Play.Run("down -4 0", "drag 4 0", "up 4 0");
		Assert.Equal(100f, GameObject.Find("MapCamera").transform.localPosition.x);
		// Two drags to the left move the map toward the next chapter, which brings level 16's
		// button onto the screen.
		string screen = Play.Run("down 4 0", "drag -4 0", "up -4 0", "down 4 0", "drag -4 0", "up -4 0", "show");
		Assert.Contains("button Level16\n  label Number: 16\n", screen.Replace("\r", ""));
		Click("Level16");
		// Tapping level 16 pushes a loading window whose map path is one of chapter 2's c2_ maps.
		Assert.Equal("Maps/Chlory/c2_16", WindowManager.Instance.Peek().GetValue("sMapPath"));
	}

	[Fact]
	public void TheMapTutorialPagesOnAndClosesAfterItsLastPage()
	{
		string screen = Boot();
		Assert.Contains("label Tutorial: Tap a level to play it.", screen);
		// TutorialNext turns to the second page and removes the first page's text. Two more taps
		// close the tutorial, and it is saved as seen.
		Assert.Contains("label Tutorial: Your sunlight, coins and stars are at the top.", Play.Run("click TutorialNext", "show"));
		Assert.DoesNotContain("Tap a level", Play.Run("show"));
		Play.Run("click TutorialNext", "click TutorialNext");
		Assert.Null(Commands.Find("TutorialBackground"));
		Assert.True(PreferencesManager.GetUITutorial());
	}

	[Fact]
	public void TappingAnOpenLevelLoadsItsMap()
	{
		Boot();
		Click("Level1");
		WindowData data = WindowManager.Instance.Peek();
		Assert.Equal("Temp_Loading", data.level);
		Assert.Equal("Maps/Chlory/c1_1", data.GetValue("sMapPath"));
		Assert.Equal(1, data.GetValue("iLevelIndex"));
		Assert.Equal(GameType.Stage, StaticManager.gameType);
		Assert.Equal("Temp_Loading", Engine.loadedScene);
	}

	[Fact]
	public void EnoughStarsOpenTheNextChapterForFree()
	{
		// Fifteen levels at 2 stars each open chapter 2 with no dialog. The six seconds let the
		// unlock finish before the screen is read.
		Boot(Cleared(1, 15, 2));
		Engine.Run(6f);
		string screen = TextScreen.Show().Replace("\r", "");
		Assert.Contains("button Level16\n  label Number: 16\n", screen);
		Assert.Contains("label Title: Heal", screen);
		Assert.NotNull(Commands.Find("Chapter2/Next"));
		Assert.Null(Commands.Find("Chapter1/Next"));
	}

	[Fact]
	public void TooFewStarsAskForPaymentAndUnpaidLeavesTheChapterClosed()
	{
		// At 1 star a level, the map asks for payment instead. Yes with no recorded purchase
		// closes the dialog and opens nothing.
		string screen = Boot(Cleared(1, 15, 1));
		Assert.Contains("Open chapter 2 now?", screen);
		Click("YesNo_Dialog/Yes");
		Engine.Run(6f);
		Assert.Null(Commands.Find("YesNo_Dialog"));
		Assert.DoesNotContain("label Number: 16", TextScreen.Show());
		Assert.NotNull(Commands.Find("Chapter1/Next"));
	}

	/// <summary>Boots with chapters 1 and 2 cleared (chapter 2 opened) and too few stars, and pays for chapter 3.</summary>
	static void PayForChapter3()
	{
		string[] prefs = Cleared(1, 30, 1);
		Array.Resize(ref prefs, prefs.Length + 1);
		prefs[prefs.Length - 1] = "Chapter_open_1=1";
		Boot(prefs);
		// The paid state is set before Yes is tapped, so the tap finds the purchase already made.
		Billing.Store.SetPaidForTest("chapter2");
		Click("YesNo_Dialog/Yes");
	}

	[Fact]
	public void APaidChapterOpens()
	{
		PayForChapter3();
		Engine.Run(6f);
		string screen = TextScreen.Show().Replace("\r", "");
		Assert.Contains("button Level31\n  label Number: 31\n", screen);
		Assert.NotNull(Commands.Find("Chapter3/Next"));
	}

	[Fact]
	public void LeavingTheAppDuringTheChapterUnlockEndsItAtOnceAndOnlyOnce()
	{
		PayForChapter3();
		Play.Run("away");	// the unlock animation is still running: leaving ends it at once
		Assert.Equal(3, StaticManager.maxchapter);
		Play.Run("back", "wait 6");	// and the clip's own end opens nothing more
		Assert.Equal(3, StaticManager.maxchapter);
		// Six seconds after the clip's own end, maxchapter is still 3 and the score entry at index
		// 46 is still -1.
		Assert.Equal(-1, StaticManager.levelscore[46]);
		Assert.NotNull(Commands.Find("Chapter3/Next"));
	}

	[Fact]
	public void SunlightRechargesOnePerChargeTime()
	{
		// Three sunlight with a 60 s charge time. After 30 s the timer label is counting down; at
		// 62 s in total one charge has passed, giving 4.
		string screen = Boot("Chlory_Heart_=3", "Chlory_HeartTime_=60");
		Assert.Contains("label Sunlight: 3", screen);
		Engine.Run(30f);
		Assert.Contains("label SunlightTimer: 00:", TextScreen.Show());
		Engine.Run(32f);
		Assert.Contains("label Sunlight: 4", TextScreen.Show());
	}

	[Fact]
	public void ARechargeDuringPlayMovesTheSavedTimeOnSoItIsNotCreditedAgain()
	{
		Boot("Chlory_Heart_=3", "Chlory_HeartTime_=60");
		DateTime saved = PreferencesManager.GetLastPlayTime();
		Engine.Run(62f);
		Assert.Contains("label Sunlight: 4", TextScreen.Show());
		// The saved time moves on by exactly one 60 s charge, so the next recharge counts from
		// there.
		Assert.Equal(saved.AddSeconds(60), PreferencesManager.GetLastPlayTime());
	}

	[Fact]
	public void ASavedTimeReadsTheSameAfterTheDeviceRegionChanges()
	{
		Scenes.Start(null, 0);
		CultureInfo culture = CultureInfo.CurrentCulture;
		DateTime saved = new DateTime(2024, 5, 13, 15, 0, 0);
		try
		{
			// The time is written under en-US and read back under de-DE, which formats dates
			// differently, and it must still come back equal.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			PreferencesManager.SetLastPlayTime(saved);
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			Assert.Equal(saved, PreferencesManager.GetLastPlayTime());
		}
		finally
		{
			// The culture is restored even when an assert fails, so later tests run under the
			// culture they started with.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void TheChallengeNoticeShowsOnceAndItsButtonClosesIt()
	{
		// A score on level 21 is enough here for the map to announce the challenge mode.
		string screen = Boot("Chlory_LevelScore_c_Chlory_21=0");
		Assert.Contains("label Message: The challenge mode is now open!", screen);
		Click("OK_Dialog/OK");
		Assert.Null(Commands.Find("OK_Dialog"));
		// Seen once, it stays away the next time the map opens.
		WindowManager.Instance.LoadLevel("StageSelection");
		Engine.Run(3f);
		Assert.Equal("StageSelection", Engine.loadedScene);
		Assert.Null(Commands.Find("OK_Dialog"));
	}
}
