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
		loader.switchPrefab = r.pieces.switchButton;
		loader.appearParticle = r.pieces.appear;
		loader.appearParticleBomb = r.pieces.appearBomb;
		SetTutorialPrefabs(loader);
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
			dialog.skillUIs[i] = SkillSlot(go, i + 1);
		Button("OK", go, dialog, "OKFunction");
		Button("Exit", go, dialog, "ButtonExitClick");
		return Engine.Prefab(go);
	}
}
