/*
 * Plays stage rounds: loading a level as the map does, dismissing the goal dialog, then checking
 * sunlight use, AI play, fails, captures, links, missions and the map files' parsing. LoadLevel
 * boots and pushes the level's window data, and Play taps through the goal and tutorial dialogs.
 * PlayMap writes a throwaway map file built from short cell strings and loads it as level 50.
 * Cells and CellAt find cells on the tagged GameBoard by exact position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>A stage round: loading a level from the map, the goal dialog, play, captures, missions and the end.</summary>
public class RoundTests
{
	/// <summary>Boots to the map, then loads the level as the map's level button does.</summary>
	static void LoadLevel(int level, string mapPath = null)
	{
		Scenes.Start(null, 0);
		for (int i = 0; i < 300 && Engine.loadedScene != "StageSelection"; i++) Engine.Step();
		StaticManager.gameType = GameType.Stage;
		WindowData data = new WindowData("Temp_Loading");
		// The path formula gives c1_1 for level 1 and c67_999 for level 999, since (999 + 14) / 15
		// is 67. A given mapPath replaces it.
		data.Add("sMapPath", mapPath ?? "Maps/Chlory/c" + (level + 14) / 15 + "_" + level);
		data.Add("iLevelIndex", level);
		WindowManager.Instance.LoadLevel(data);
		Engine.Run(2f);
	}

	/// <summary>Taps the goal dialog's OK and waits until play has started.</summary>
	static void Play()
	{
		// The goal dialog's OK must exist here, or Tap gets null.
		UICamera.Tap(Commands.Find("OK"));
		Engine.Run(2f);
		GameObject ok = Commands.Find("TutorialOK");
		// A tutorial shows on some levels only. When present, its OK is tapped and one frame lets
		// play go on.
		if (ok != null) { UICamera.Tap(ok); Engine.Step(); }
	}

	/// <summary>Loads, as level 50, a map of the given cells ("character x,y seeds"; none has an AI), then plays it.</summary>
	static void PlayMap(params string[] cells)
	{
		// A Guid in the name keeps each test's map file apart from others under the same resources
		// root.
		string name = "RoundTest" + Guid.NewGuid().ToString("N"), file = Path.Combine(Resources.root, "Maps", name + ".xml");
		string xml = "<map title=\"test\" view_size=\"0~9:1\" clearType=\"normal\" missionTime=\"300\" mission=\"001,302,113,80,0\" boxType=\"1\" ai_delay=\"4,6\">\n";
		foreach (string cell in cells)
		{
			string[] c = cell.Split(' ');
			// Each cell string splits at spaces into character, "x,y" position and a seed that is
			// used for both seed and init_seed, with max_seed fixed at 100.
			xml += "<Cell character=\"" + c[0] + "\" pos=\"" + c[1] + "\" seed=\"" + c[2] + "\" init_seed=\"" + c[2] + "\" max_seed=\"100\"/>\n";
		}
		File.WriteAllText(file, xml + "</map>\n");
		// The file is deleted once the level has loaded, even when loading throws. Play runs only
		// after it is gone.
		try { LoadLevel(50, "Maps/" + name); }
		finally { File.Delete(file); }
		Play();
	}

	static List<CellBase> Cells()
	{
		return GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().GetAllCells();
	}

	static CellBase CellAt(float x, float y)
	{
		// Gives null when no cell stands exactly at x,y.
		return Cells().Find(c => c.transform.position == new Vector3(x, y, 0f));
	}

	[Fact]
	public void RoundStartSpendsOneSunlightAndTheBoardPlays()
	{
		LoadLevel(1);
		Assert.Equal("Game_Type_01", Engine.loadedScene);
		// Loading alone leaves the sunlight at 5. The unit is spent once play starts, so 4 remain
		// after.
		Assert.Equal(5, StaticManager.sunlight);
		Dictionary<Vector3, int> before = new Dictionary<Vector3, int>();
		foreach (CellBase c in Cells()) before[c.transform.position] = c.seed;

		Play();
		Engine.Run(60f);

		Assert.Equal(4, StaticManager.sunlight);
		// A cell counts as changed if its position was not there before or its seed differs.
		Assert.Contains(Cells(), c => !before.ContainsKey(c.transform.position) || before[c.transform.position] != c.seed);
		// A non-player tentacle in LINKED state shows that the AI acted without any input from the
		// player.
		Assert.Contains((Tentacler[])UnityEngine.Object.FindObjectsOfType(typeof(Tentacler)),
			t => t.parentCell.tribe != CellBase.Tribe.CHLORY && t.state == Tentacler.State.LINKED);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AStageTheEnemyWinsEndsInTheFailPanel()
	{
		LoadLevel(2);
		int failed = StaticManager.failedcount[2];
		Play();
		// Sixty seconds without player input are enough for level 2's enemy to take every player
		// cell.
		Engine.Run(60f);

		Assert.DoesNotContain(Cells(), c => c.tribe == CellBase.Tribe.CHLORY);
		Assert.NotNull(Commands.Find("FailPanel"));
		Assert.Null(Commands.Find("SuccessPanel"));
		Assert.Equal(failed + 1, StaticManager.failedcount[2]);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AMissingMapFallsBackToTheMap()
	{
		LoadLevel(999, "Maps/Chlory/c67_999");

		Assert.Equal("StageSelection", Engine.loadedScene);
		// The window stack also ends on the map, not on the loading window.
		Assert.Equal("StageSelection", WindowManager.Instance.Peek().level);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(-4f, 2.5f, 6 + 3)]	// a neutral cell keeps its init_seed plus the surplus
	[InlineData(4f, 0f, 10 + 3)]	// an enemy cell restarts at 10 plus the surplus
	public void ACaptureReplacesTheCellWithOneOfTheNewTribe(float x, float y, int seed)
	{
		LoadLevel(1);
		Play();
		GameBoard board = GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>();
		CellBase old = CellAt(x, y);
		bool neutral = old.tribe == CellBase.Tribe.NEUTRALITY;

		// Surplus worked out: a neutral cell at init_seed 6 becomes 6 + 3 = 9, and an enemy cell
		// becomes 10 + 3 = 13.
		board.ChangeToActiveCell(old, CellBase.Tribe.CHLORY, CellBase.Character.CHLORY, 3, null, -1f);
		Engine.Step();

		CellBase now = CellAt(x, y);
		// The old cell compares equal to null after the frame, so it was destroyed and a new
		// ActiveCell now stands at the same spot.
		Assert.True(old == null);
		Assert.IsType<ActiveCell>(now);
		Assert.Equal(CellBase.Tribe.CHLORY, now.tribe);
		Assert.Equal(seed, now.seed);
		// The capture ticks its missions: 302 (captured a neutral) is level 1's second mission; 009 needs an owner change
		// of a non-neutral cell.
		Assert.Equal(neutral, Mission.MissionConfirm("302"));
		Assert.Equal(!neutral, Mission.MissionConfirm("009"));
		Assert.Equal(neutral, GameManager.instance.missionpanel.GetComponent<Missionpanel>().mission[1].success);
		// Taking the only enemy wins the round.
		Engine.Run(3f);
		Assert.Equal(!neutral, Commands.Find("SuccessPanel") != null);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void ASeedReachesTheTargetThroughATentacleOfOneCore()
	{
		// The link holes (radius 0.5) leave a tentacle of 0.3, shorter than the core gap of 0.5.
		PlayMap("chlory 0,0 20", "mivolia 1.3,0 30");
		global::Play.Run("down 0 0", "drag 1.3 0", "up 1.3 0", "wait 10");

		Assert.Equal(Tentacler.State.LINKED, ((ActiveCell)CellAt(0f, 0f)).tentaclerList[0].state);
		Assert.True(CellAt(1.3f, 0f).seed < 30);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AChloryGrownToLevelThreeGivesEachOfItsThreeTentaclesABase()
	{
		PlayMap("chlory -5,0 39", "neutrality -5,4 5", "neutrality -1,0 5", "neutrality -5,-4 5");
		global::Play.Run("wait 4");
		// A seed of 39 grows the cell to level 3 within four seconds, before any link is drawn.
		Assert.Equal(3, CellAt(-5f, 0f).level);

		// Three drags to three neutral cells, with half a second between them, use each of the
		// three tentacles once.
		global::Play.Run("down -5 0", "drag -5 4", "up -5 4", "wait 0.5", "down -5 0", "drag -1 0", "up -1 0", "wait 0.5",
			"down -5 0", "drag -5 -4", "up -5 -4", "wait 0.5");

		List<GameObject> bases = ((ActiveCell)CellAt(-5f, 0f)).tentaclerList.ConvertAll(t => t.tentaclebase);
		// Null bases are dropped, and the set catches any base shared by two tentacles.
		Assert.Equal(3, new HashSet<GameObject>(bases.FindAll(b => b != null)).Count);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AFattyWithTwoTentaclesExtractsBoth()
	{
		PlayMap("fatty 0,0 14", "chlory -5,0 20", "chlory 5,0 20");
		// A fatty gets two tentacles at level 2 here, as its data may give it.
		GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().dataBank
			.GetCharacterInformation(CellBase.Character.FATTY).levelGaps[1].numberOfTentacler = 2;
		Engine.Run(4f);
		ActiveCell fatty = (ActiveCell)CellAt(0f, 0f);
		Assert.Equal(2, fatty.tentaclerList.Count);

		fatty.TryLinkTo(CellAt(-5f, 0f));
		fatty.TryLinkTo(CellAt(5f, 0f));
		Engine.Run(1f);

		// Both tentacles must have left NONE, meaning both links were started.
		Assert.All(fatty.tentaclerList, t => Assert.NotEqual(Tentacler.State.NONE, t.state));
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void TheLinkPushPutsTheCellsPartsBackWhereTheyWere()
	{
		PlayMap("chlory -5,0 20", "chlory 0,0 20");
		CellBase target = CellAt(0f, 0f);
		target.linkEffectMag = new[] { 0.5f };	// the part moves half as far as the push
		global::Play.Run("down -5 0", "drag 0 0", "up 0 0", "wait 15");

		// After the link and 15 s the pushed part is back at its resting local position.
		Assert.Equal(Vector3.zero, target.linkEffectObjs[0].transform.localPosition);
		Assert.Empty(Engine.errors);
	}

	[Fact]
	public void AnAICellJudgesEachAttackLinkByItsOwnState()
	{
		// The AI cell at 0,0 links the near player cell first, then the weak far one, whose link is still extending
		// when the AI (seed above 60, not under attack) looks at its attack links.
		PlayMap("chlory -3,0 30", "chlory 6,0 3", "mivolia 0,0 90");
		ActiveCell cell = (ActiveCell)CellAt(0f, 0f);
		cell.TryLinkTo(CellAt(-3f, 0f));
		Engine.Run(3f);
		cell.TryLinkTo(CellAt(6f, 0f));
		Engine.Step();
		Tentacler far = cell.tentaclerList.Find(t => t.targetLinkHole == CellAt(6f, 0f));
		Assert.Equal(Tentacler.State.LINKED, cell.tentaclerList.Find(t => t.targetLinkHole == CellAt(-3f, 0f)).state);
		Assert.Equal(Tentacler.State.LINKING, far.state);

		// GoAI is run once, directly, with the cell's own CellAI, so only this call can change the
		// far link.
		new AI_Mivolia_02().GoAI(cell, cell.GetComponent<CellAI>());

		Assert.Equal(Tentacler.State.LINKING, far.state);
		Assert.Empty(Engine.errors);
	}

	[Theory]
	[InlineData(3000, 0, "101", true)]
	[InlineData(3001, 0, "101", false)]
	[InlineData(0, 149, "501", false)]
	[InlineData(0, 150, "501", true)]
	[InlineData(0, 0, "301", true)]
	[InlineData(0, 0, "999", false)]
	public void MissionCodesAreConfirmedAtTheEndOfTheRound(int time, int seeds, string code, bool confirmed)
	{
		LoadLevel(1);
		// Calls GameEnd directly with the given time and seed count, with no round played.
		GameManager.instance.mission.GameEnd(time, seeds);

		// The cases pin the edges: 101 holds at time 3000 but not 3001, 501 needs 150 seeds and
		// fails at 149, and an unknown code like 999 is never confirmed.
		Assert.Equal(confirmed, Mission.MissionConfirm(code));
	}

	[Fact]
	public void TheStageMapsParseIntoLevelData()
	{
		// Every stage map from 1 to 105 must parse, hold a player cell and hold at least one cell
		// with an AI.
		for (int level = 1; level <= 105; level++)
		{
			LevelData data = new LevelData("Maps/Chlory/c" + (level + 14) / 15 + "_" + level, level);
			Assert.True(data.LoadLevelData(data.mapPath), data.mapPath);
			Assert.Contains(data.cellDataList, c => c.character == CellBase.Character.CHLORY);
			Assert.Contains(data.cellDataList, c => c.ai != string.Empty);
		}

		LevelData easy = new LevelData("Maps/Chlory/c1_9", 9);
		easy.LoadLevelData(easy.mapPath);
		Assert.Equal(2, easy.easymodeFailCount);
		Assert.Equal(300, easy.missionTime);
		Assert.Equal("normal", easy.clearType);
		Assert.Equal(new Vector2(4f, 6f), easy.defaultAIDelay);
		// The third cell of c1_9 carries both normal and easy-mode values.
		CellData raddy = easy.cellDataList[2];
		Assert.Equal(CellBase.Character.RADDY, raddy.character);
		Assert.Equal(new[] { 35, 15, 100, 50 }, new[] { raddy.seed, raddy.easymodeseed, raddy.maxSeed, raddy.easymodemaxSeed });
		Assert.Equal(new[] { "raddy_01", "mivolia_01" }, new[] { raddy.ai, raddy.easymodeai });
		Assert.Equal(50, easy.cellDataList[1].easymodemaxSeed);	// an absent easy-mode value falls back

		LevelData walls = new LevelData("Maps/Chlory/c1_4", 4);
		walls.LoadLevelData(walls.mapPath);
		Assert.Equal(1, walls.switchDataList[0].id);
		MovementData move = walls.wallDataList[0].movementData;
		Assert.Equal(Movement.Type.LATCH, move.type);
		Assert.Equal(new Vector2(0f, 4.5f), move.pathList[0].destination);
		// The second wall of c1_4 appears at 20 s and is turned 90 degrees about z.
		Assert.Equal(20f, walls.wallDataList[1].appearTime);
		Assert.Equal(90f, walls.wallDataList[1].ang.z);
	}

	[Theory]
	[InlineData(1, "Game_Type_01")]
	[InlineData(2, "Game_Type_02")]
	[InlineData(3, null)]
	public void LoadLevelHandsOnTheRoundOfTheGameType(int gameType, string scene)
	{
		StaticManager.gameType = gameType;
		WindowData data = new LevelData("Maps/Chlory/c1_1", 1).LoadLevel();
		// Game type 1 loads Game_Type_01 and 2 loads Game_Type_02. Type 3 gives no window data.
		Assert.Equal(scene, data == null ? null : data.level);
		if (data != null) Assert.Equal(1, (int)data.GetValue("iLevelIndex"));
		// A map that does not load gives null whatever the game type is.
		Assert.Null(new LevelData("Maps/Chlory/none", 1).LoadLevel());
	}

	[Theory]
	[InlineData("<map clearType=\"normal\"/>", typeof(FormatException))]									// missionTime is required
	[InlineData("<map missionTime=\"9\" ai_delay=\"4\"/>", typeof(IndexOutOfRangeException))]				// ai_delay needs two numbers
	[InlineData("<map missionTime=\"9\"><Cell character=\"chlory\" pos=\"1,1\" init_seed=\"1\" max_seed=\"9\"/></map>", typeof(FormatException))]
	[InlineData("<map missionTime=\"9\"><Cell character=\"chlory\" seed=\"1\" init_seed=\"1\" max_seed=\"9\"/></map>", typeof(IndexOutOfRangeException))]
	[InlineData("<map missionTime=\"9\"><Wall type=\"1\" pos=\"1,1\"/></map>", typeof(FormatException))]	// walls need appearTime
	[InlineData("<map missionTime=\"9\"><Switch pos=\"1,1\" appearTime=\"0\"><Movement type=\"loop\"/></Switch></map>", typeof(FormatException))]
	[InlineData("<map missionTime=\"9\"><Wall pos=\"0,0\" appearTime=\"0\"><Movement id=\"1\"><Path origin=\"0,0\"/></Movement></Wall></map>", typeof(NullReferenceException))]
	public void AMalformedMapThrows(string xml, Type exception)
	{
		// A fresh temporary directory stands in as the resources root. The finally restores the
		// old root and deletes the directory, so later tests read the real maps again.
		string root = Resources.root, dir = Path.Combine(Path.GetTempPath(), "maps" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string name = "bad" + Guid.NewGuid().ToString("N");
		File.WriteAllText(Path.Combine(dir, name + ".xml"), xml);
		try
		{
			Resources.root = dir;
			Assert.Throws(exception, () => new LevelData(name, 1).LoadLevelData(name));
		}
		finally
		{
			Resources.root = root;
			Directory.Delete(dir, true);
		}
	}
}
