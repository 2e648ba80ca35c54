using System;

/// <summary>
/// Values the whole game reads, kept in memory. StartStaticManager fills them from the saved
/// preferences; the PreferencesManager setters keep them in step afterwards.
/// </summary>
public static class StaticManager {
	/// <summary>
	/// Values of gameType.
	/// </summary>
	public static class GameMode {
		public const int stage = 1;
		public const int challenge = 2;
	}

	public static int gameType = GameMode.stage;

	// Currencies and sunlight (hearts)
	public static int coin;
	public static int sunlight;
	public static int maxsunlight;
	public static int chargeTime;
	public static int sunlightitem = (int)SunlightItem.On;
	public static DateTime itemEndTime;
	public static DateTime lastPlaytime;

	// Free uses of the four skills
	public static int skill1;
	public static int skill2;
	public static int skill3;
	public static int skill4;

	// Stage progress: levelscore is indexed by level number (1..105, one spare above); -1 locked,
	// 0 open, 1..3 stars, -2 opened by payment.
	public static int[] levelscore = new int[107];
	public static int[] failedcount = new int[1000];
	public static int star;
	public static int maxchapter = 1;
	public static int maxlevel = 105;

	// Challenge run
	public static int challengeLevel = 1;
	public static int challengeTime = 120;
	public static int challengeStar;
	public static int challengeMap;
	public static int challengefail;
	public static int challengetimeup;
	public static int challengefailmax = 3;
	public static int challengetimeupmax = 1;

	public static bool restoring;
	public static int firstscene;
	public static string androidReviewUrl = "market://details?id=" + PackageName;
	const string PackageName = "com.example.cellgame";

	public static void StartStaticManager() {
		coin = PreferencesManager.GetCoin();
		sunlight = PreferencesManager.GetSunlight();
		maxsunlight = PreferencesManager.GetMaxSunlight();
		chargeTime = PreferencesManager.GetChargeTime();
		lastPlaytime = PreferencesManager.GetLastPlayTime();
		itemEndTime = PreferencesManager.GetItemEndTime();
		if (PreferencesManager.GetHeartPerItemState())
			sunlightitem = (int)SunlightItem.Infinite;
		else if (PreferencesManager.GetHeartItemState())
			sunlightitem = (int)SunlightItem.FreeInfinite;
		else
			sunlightitem = (int)SunlightItem.On;

		skill1 = PreferencesManager.GetItem(1);
		skill2 = PreferencesManager.GetItem(2);
		skill3 = PreferencesManager.GetItem(3);
		skill4 = PreferencesManager.GetItem(4);

		// The first level is always open, also on a fresh install.
		if (PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(1)) < 0)
			PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(1), 0);
		star = 0;
		for (int i = 0; i < levelscore.Length; i++) {
			levelscore[i] = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(i));
			if (levelscore[i] > 0)
				star += levelscore[i];
		}

		// The rock after chapter N opened means chapter N+1 is the top chapter.
		maxchapter = 1;
		for (int chapter = 1; chapter < 7; chapter++) {
			if (PreferencesManager.GetRock(chapter))
				maxchapter = chapter + 1;
		}

		challengeLevel = PreferencesManager.GetChallengeLevel();
		challengeTime = PreferencesManager.GetChallengeTime();
		challengeStar = PreferencesManager.GetChallengeStar();
		challengeMap = 0;
		challengefail = 0;
		challengetimeup = 0;
		restoring = false;
	}

	/// <summary>
	/// End of a round: the free skill uses spent in it are saved.
	/// </summary>
	public static void GameOver() {
		PreferencesManager.SetItem(1, skill1);
		PreferencesManager.SetItem(2, skill2);
		PreferencesManager.SetItem(3, skill3);
		PreferencesManager.SetItem(4, skill4);
	}
}
