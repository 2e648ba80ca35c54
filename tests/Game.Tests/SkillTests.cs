using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Skills: buying uses in the goal dialog, using them in a round, the pay, cool-down, cancel and lock rules, and the
// unlock and free-skill dialogs. Skill data (skill.xml): 1 attack (seed minus, 10 coins, 8 s), 2 heal (speed up, 35,
// 10 s), 3 recycle (seed plus, 50, 12 s), 4 conversion (85, 15 s); packs of skill 1 cost 30/135/250.
public class SkillTests : IDisposable
{
	readonly string save = Path.Combine(Path.GetTempPath(), "skill-tests-" + Guid.NewGuid().ToString("N") + ".prefs");
	string map;

	public void Dispose()
	{
		File.Delete(save);
		if (map != null) File.Delete(map);
		Assert.Empty(Engine.errors);
	}

	static string Run(string command)
	{
		StringWriter output = new StringWriter();
		Assert.Null(Commands.Run(command, output));
		return output.ToString().Replace("\r", "");
	}

	static void Tap(float x, float y)
	{
		Run("down " + x + " " + y);
		Run("up " + x + " " + y);
	}

	/// <summary>Boots on a save where levels 1..cleared have three stars and the rest up to `open` are playable, with
	/// the chapters before it opened, the coins and other saved ints, then waits for the map.</summary>
	void Boot(int open, int coins, int cleared = -1, params string[] ints)
	{
		List<string> lines = new List<string>();
		for (int i = 1; i <= open; i++) lines.Add("Chlory_LevelScore_c_Chlory_" + i + "\tint\t" + (i <= (cleared < 0 ? open - 1 : cleared) ? 3 : 0));
		for (int c = 1; c < (open + 14) / 15; c++) lines.Add("Chapter_open_" + c + "\tint\t1");
		lines.Add("Chlory_Chlory_LastPlayLevel\tint\t" + open);
		lines.Add("Chlory_Sunlight_\tint\t" + coins);
		lines.Add("UITutorial_\tint\t1");
		lines.Add("Chlory_Challenge_Confirm_\tint\t1");
		foreach (string kv in ints) lines.Add(kv.Replace("=", "\tint\t"));
		File.WriteAllLines(save, lines);
		Scenes.Start(save, 0);
		Run("wait 10");
	}

	/// <summary>Taps the level on the map and waits for the goal dialog.</summary>
	static string Open(int level)
	{
		Run("click Level" + level);
		Run("wait 3");
		return Run("show");
	}

	/// <summary>The goal dialog's OK: play starts (after the free-skill dialog, if the level gives one).</summary>
	static string Play()
	{
		Run("click OK");
		Run("wait 3");
		return Run("show");
	}

	/// <summary>Loads, as level 50 (so every skill's previous level is cleared), a map with the player's cell at -5,-1
	/// (20 seeds), a neutral at -5,3, enemies without AI at 4,-3 (2 seeds) and 5,3 (40), and walls at 0,0 and 1,0
	/// (a tap on the first is within the break-wall reach of 2 of the second) and at 3.5,0.</summary>
	void OpenTestMap(string lockSkill = "")
	{
		string name = "SkillTest" + Guid.NewGuid().ToString("N");
		map = Path.Combine(Resources.root, "Maps", name + ".xml");
		File.WriteAllText(map, "<map title=\"test\" view_size=\"0~9:1\" clearType=\"normal\" missionTime=\"300\" mission=\"001,201,111,70,0\""
			+ " boxType=\"1\" ai_delay=\"4,6\" lockSkill=\"" + lockSkill + "\">\n"
			+ "<Cell character=\"chlory\" pos=\"-5,-1\" seed=\"20\" init_seed=\"20\" max_seed=\"100\"/>\n"
			+ "<Cell character=\"neutrality\" pos=\"-5,3\" seed=\"5\" init_seed=\"5\" max_seed=\"50\"/>\n"
			+ "<Cell character=\"mivolia\" pos=\"4,-3\" seed=\"2\" init_seed=\"2\" max_seed=\"100\"/>\n"
			+ "<Cell character=\"mivolia\" pos=\"5,3\" seed=\"40\" init_seed=\"40\" max_seed=\"100\"/>\n"
			+ "<Wall type=\"1\" pos=\"0,0\" appearTime=\"0\"/>\n<Wall type=\"1\" pos=\"1,0\" appearTime=\"0\"/>\n"
			+ "<Wall type=\"1\" pos=\"3.5,0\" appearTime=\"0\"/>\n</map>\n");
		StaticManager.gameType = GameType.Stage;
		WindowData data = new WindowData("Temp_Loading");
		data.Add("sMapPath", "Maps/" + name);
		data.Add("iLevelIndex", 50);
		WindowManager.Instance.LoadLevel(data);
		Run("wait 3");
	}

	static GameBoard Board()
	{
		return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
	}

	static CellBase Cell(float x, float y)
	{
		return Board().GetAllCells().Find(c => c != null && c.transform.position == new Vector3(x, y, 0f));
	}

	static GameItem Skill(int n)
	{
		return Commands.Find("Skill" + n).GetComponent<GameItem>();
	}

	/// <summary>The seeds a tap on the cell takes away (negative: adds), counted at the press, which applies the skill.</summary>
	static int SeedsTakenByTap(float x, float y)
	{
		int before = Cell(x, y).seed;
		Run("down " + x + " " + y);
		int after = Cell(x, y).seed;
		Run("up " + x + " " + y);
		return before - after;
	}

	string Saved()
	{
		return File.ReadAllText(save).Replace("\r", "");
	}

	// ---- Buying and using skills ----

	[Fact]
	public void BuyingAPackInTheGoalDialogSpendsItsCoinsAndSavesItsUses()
	{
		Boot(11, 200);
		Assert.Contains("button Buy1", Open(11));

		Run("click Buy1");
		string screen = Run("show");
		Assert.Contains("button Pack5\n  sprite Skill: skill_attack\n  label Price: x135", screen);
		Run("click Pack5");
		Run("wait 2");

		screen = Run("show");
		Assert.Contains("label Coins: 65", screen);
		Assert.Contains("label Count1: x5", screen);
		Assert.DoesNotContain("button Buy1", screen);
		Assert.Contains("label Skill1Uses: 5", screen);
		Assert.Null(Commands.Find("Buy_Dialog"));
		Assert.Contains("Chlory_SkillItem_1\tint\t5", Saved());
		Assert.Contains("Chlory_Sunlight_\tint\t65", Saved());
	}

	[Fact]
	public void BuyingWithTooFewCoinsOpensTheShop()
	{
		Boot(11, 20);
		Open(11);

		Run("click Buy1");
		Run("click Pack1");

		Assert.NotNull(Commands.Find("Shop_Popup"));
		Assert.NotNull(Commands.Find("Buy_Dialog"));
		Assert.Equal(20, PreferencesManager.GetCoin());
		Assert.Equal(0, StaticManager.skill1);
		Assert.DoesNotContain("SkillItem_1", Saved());
	}

	[Fact]
	public void AOneClickSkillPaysAndSpeedsUpTheOwnCellsAtOnce()
	{
		Boot(17, 100);
		Open(17);
		Play();
		Run("wait 11");

		Run("click Skill2");

		Assert.Equal(65, PreferencesManager.GetCoin());
		Assert.Equal(0.5f, ((ActiveCell)Cell(-5, 0)).seedUpMuliplyer);
		Assert.Equal(1f, ((ActiveCell)Cell(4, 0)).seedUpMuliplyer);
		Assert.True(Mission.MissionConfirm("202"));
		Run("wait 10");
		Assert.Equal(1f, ((ActiveCell)Cell(-5, 0)).seedUpMuliplyer);
	}

	[Fact]
	public void ATwoClickSkillArmsAndThenAppliesToTheTappedCell()
	{
		Boot(11, 100);
		Open(11);
		Play();
		Run("wait 9");

		Run("click Skill1");
		Assert.Equal(100, PreferencesManager.GetCoin());
		Assert.Equal(10, SeedsTakenByTap(4, 1));

		Assert.Equal(90, PreferencesManager.GetCoin());
		Assert.True(Mission.MissionConfirm("201"));
		Assert.False(Mission.MissionConfirm("205"));
	}

	// ---- Buff effects ----

	[Fact]
	public void RecycleAddsSeedsToAnOwnCellAttackLeavesOneSeedAndConversionTakesTheCell()
	{
		Boot(50, 1000);
		OpenTestMap();
		Play();
		Run("wait 16");

		Run("click Skill3");
		Assert.Equal(0, SeedsTakenByTap(4, -3));		// an enemy is not a recycle target
		Assert.Equal(-10, SeedsTakenByTap(-5, -1));

		Run("click Skill1");
		Assert.Equal(0, SeedsTakenByTap(-5, -1));		// nor is an own cell an attack target
		int seeds = Cell(4, -3).seed;
		Assert.Equal(seeds - 1, SeedsTakenByTap(4, -3));

		Run("click Skill4");
		Tap(-5, 3);
		Run("wait 1");
		Assert.Equal(CellBase.Tribe.CHLORY, Cell(-5, 3).tribe);
		Assert.Equal(1000 - 50 - 10 - 85, PreferencesManager.GetCoin());
	}

	[Fact]
	public void BreakWallBreaksTheTappedWallAndTheOnesWithinReach()
	{
		Boot(50, 100);
		OpenTestMap();
		Play();
		Run("wait 14");
		// No skill button carries the break-wall item (the four are attack, heal, recycle and conversion), so the
		// third button is given it here, as a scene's inspector would.
		Commands.Find("Skill3").GetComponent<Item>().type = Item.Type.BREAK_WALL;

		Run("click Skill3");
		Tap(0, 0);
		Run("wait 1");

		List<Vector3> walls = Board().GetAllWalls().FindAll(w => w != null).ConvertAll(w => w.transform.position);
		Assert.Equal(new List<Vector3> { new Vector3(3.5f, 0f, 0f) }, walls);
		Assert.Equal(50, PreferencesManager.GetCoin());
	}

	// ---- Pay, cool-down, cancel and lock ----

	[Theory]
	[InlineData(1, 100, 10, 0, 100)]	// a free use goes first
	[InlineData(0, 100, 10, 0, 90)]		// then the use price in coins
	[InlineData(0, 5, 0, 0, 5)]			// with neither, the button is greyed out and does nothing
	public void ASkillIsPaidWithAFreeUseThenWithCoins(int uses, int coins, int taken, int usesAfter, int coinsAfter)
	{
		Boot(50, coins, -1, "Chlory_SkillItem_1=" + uses);
		OpenTestMap();
		Play();
		Run("wait 9");
		string screen = Run("show");
		Assert.Equal(taken == 0, screen.Contains("button Skill1 (disabled)"));
		Assert.Contains(uses > 0 ? "label Skill1Uses: 1" : "label Skill1Price: 10", screen);

		Run("click Skill1");
		Assert.Equal(taken, SeedsTakenByTap(5, 3));

		Assert.Equal(usesAfter, StaticManager.skill1);
		Assert.Equal(coinsAfter, PreferencesManager.GetCoin());
		Assert.Contains("label Skill1Price: 10", Run("show"));
	}

	[Fact]
	public void AUsedSkillCoolsDownForItsTime()
	{
		Boot(50, 100);
		OpenTestMap();
		Play();
		Run("wait 9");
		Run("click Skill1");
		Assert.Equal(10, SeedsTakenByTap(5, 3));

		Run("wait 1");
		Run("click Skill1");
		Assert.Equal(0, SeedsTakenByTap(5, 3));
		Run("wait 9");
		Run("click Skill1");
		Assert.Equal(10, SeedsTakenByTap(5, 3));
		Assert.Equal(80, PreferencesManager.GetCoin());
	}

	[Theory]
	[InlineData("click Skill1")]
	[InlineData("click PauseButton|wait 1|click PauseButton|wait 2")]
	[InlineData("down -5 -1|drag -3 -1|drag -1 -1|up -1 -1")]
	public void AnArmedSkillIsCancelledByATapOnItAPauseOrADrag(string cancel)
	{
		Boot(50, 100);
		OpenTestMap();
		Play();
		Run("wait 9");
		Run("click Skill1");

		foreach (string command in cancel.Split('|')) Run(command);

		Assert.Equal(0, SeedsTakenByTap(5, 3));
		Assert.Equal(100, PreferencesManager.GetCoin());
		Assert.Equal(States.READY, Skill(1).state);
	}

	[Theory]
	[InlineData("1", 49, 1, "Banned1")]		// the map's lockSkill list
	[InlineData("", 44, 4, "Locked4")]		// level 45 (before conversion's level 46) has no stars
	public void ASkillIsLockedByTheMapOrByThePreviousLevelsStars(string lockSkill, int cleared, int locked, string mark)
	{
		Boot(50, 100, cleared);
		OpenTestMap(lockSkill);
		Assert.Contains("sprite " + mark + ":", Run("show"));
		Play();
		Run("wait 16");

		Assert.Contains("button Skill" + locked + " (disabled)", Run("show"));
		for (int n = 1; n <= 4; n++)
			Assert.Equal(n == locked, Skill(n).state == States.LOCK);
		Run("click Skill" + locked);
		Assert.Equal(0, SeedsTakenByTap(4, -3) + SeedsTakenByTap(-5, 3));
		Assert.Equal(100, PreferencesManager.GetCoin());
	}

	// ---- The unlock and free-skill dialogs ----

	[Fact]
	public void LevelSixteenGivesFiveFreeHealUsesOnce()
	{
		Boot(16, 0);
		Open(16);
		Assert.Contains("label Message: Here are 5 free Heal skills. Try them in this stage!", Play());
		Run("click OK");
		Run("wait 1");
		Assert.Contains("label Skill2Uses: 5", Run("show"));
		Assert.Contains("Chlory_SkillItem_2\tint\t5", Saved());

		Scenes.Start(save, 0);
		Run("wait 10");
		Open(16);
		string screen = Play();
		Assert.DoesNotContain("free Heal", screen);
		Assert.Contains("label Skill2Uses: 5", screen);
	}

	[Fact]
	public void LevelThreesFreeAttackUsesCanBeUsedWithNoCoins()
	{
		Boot(3, 0);
		Open(3);
		Assert.Contains("label Message: Here are 10 free Attack skills.", Play());
		Run("click OK");
		Run("wait 2");
		Run("click TutorialOK");
		Run("wait 1");
		Run("click TutorialOK");
		Run("wait 6");	// Init, then the cool-down (slowed on level 3)
		Assert.Contains("label Skill1Uses: 10", Run("show"));
		Run("click Skill1");
		Tap(4f, 1.5f);
		Assert.Contains("label Skill1Uses: 9", Run("show"));
	}

	/// <summary>Wins the level by converting every enemy cell with skill 4.</summary>
	static void WinByConversion()
	{
		for (int i = 0; i < 3 && Commands.Find("SuccessPanel") == null; i++)
		{
			Run("wait 16");
			CellBase enemy = Board().GetAllCells().Find(c => c != null && c.tribe != CellBase.Tribe.CHLORY && c.tribe != CellBase.Tribe.NEUTRALITY);
			Run("click Skill4");
			Tap(enemy.transform.position.x, enemy.transform.position.y);
			Run("wait 5");
		}
		Run("wait 10");
	}

	/// <summary>Taps the clear panel's Next (a first tap may only open the chest) until a dialog shows.</summary>
	static string Next()
	{
		string screen = "";
		for (int i = 0; i < 3 && !screen.Contains("button OK"); i++)
		{
			Run("click Next");
			Run("wait 3");
			screen = Run("show");
		}
		return screen;
	}

	[Fact]
	public void ClearingLevelTwoUnlocksAttackWithItsDialog()
	{
		Boot(2, 300, -1, "Chlory_LevelScore_c_Chlory_45=3");
		Open(2);
		Play();
		WinByConversion();

		string screen = Next();
		Assert.Contains("label Title: Attack", screen);
		Assert.Contains("label Message: Attack is unlocked! / Tap it, then tap an enemy cell to take seeds away.", screen);
		Assert.Contains("label Price: 10", screen);
		Assert.Contains("Chlory_SkillConfirm_Chlory_2\tint\t1", Saved());
		Run("click OK");
		Run("wait 5");
		Assert.Contains("label Level: 3", Run("show"));
	}

	[Fact]
	public void BreakingTheFirstRockUnlocksHeal()
	{
		Boot(15, 0, 15);
		Run("wait 5");

		string screen = Run("show");
		Assert.Contains("label Title: Heal", screen);
		Assert.Contains("label Price: 35", screen);
		Run("click OK");
		Assert.Contains("Chlory_SkillConfirm_Chlory_15\tint\t1", Saved());
	}

	[Fact]
	public void ClearingLevelTenGivesThreeFreeAttackUses()
	{
		Boot(10, 0, -1, "Chlory_LevelScore_c_Chlory_45=3", "Chlory_SkillItem_4=3");
		Open(10);
		Play();
		WinByConversion();

		string screen = Next();
		Assert.Contains("label Reward: x 3", screen);
		Assert.Contains("label Message: You got 3 free Attack skills!", screen);
		Assert.Contains("Chlory_SkillItem_1\tint\t3", Saved());
	}
}
