// The pieces a round scene shares (stage and challenge): cameras, the board, timer and tutorials below the manager
// object (so that pausing it reaches them), the mission, cache, pool, focus markers, touch input, the pause panel and
// the skill buttons; plus the mission panel prefab.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>What BuildRound made, for the scene's manager and loader to be wired to.</summary>
	public class Round
	{
		public Pieces pieces;
		public GameObject ui, input, timerGauge, missionPanel;
		public GameBoard board;
		public CutAnimation cut;
		public Timer timer;
		public Mission mission;
		public TutorialManager tutorials;
		public ItemManager items;
		public GameItem[] skills;
		public UIButton pause;
		public tk2dCamera mainCam, subCam;
		public UITexture background;
	}

	/// <summary>Builds the shared round objects under the scene's manager object (tagged GameManager).</summary>
	static Round BuildRound(GameObject manager)
	{
		Round r = new Round();
		Pieces p = r.pieces = RoundPieces();
		GameObject cam = MainCamera();
		r.mainCam = Add<tk2dCamera>(cam);
		r.subCam = Add<tk2dCamera>(Obj("UI Camera"));
		r.ui = Obj("UI Root");
		r.background = Add<UITexture>(Obj("Background", r.ui));

		GameObject boardObj = Obj("GameBoard", manager, "GameBoard");
		Add<AudioSource>(boardObj);
		GameBoard board = r.board = Add<GameBoard>(boardObj);
		board.guideSpritePrefab = p.guide;
		board.guideAxisZ = -0.5f;
		board.normalRadius = CellRadius;
		board.pressedRadius = PressedRadius;
		board.dataBank = Bank(p);
		CutAnimation cut = r.cut = Add<CutAnimation>(boardObj);
		cut.cutStartAniPrefab = p.cutStart;
		cut.cutPathPrefab = p.cutPath;
		cut.cuttingAniPrefab = p.cutting;
		cut.locater = Obj("CutEdge", r.ui);
		cut.locater.transform.position = new Vector3(-9f, 0f, 0f);

		r.timer = Add<Timer>(Obj("Timer", manager));
		r.timerGauge = Obj("TimerGauge", r.ui);
		TimerNormal normal = r.timer.timernoraml = Add<TimerNormal>(Obj("TimerNormal", r.timerGauge));
		normal.NormalTimeText = Label("Time", normal.gameObject);
		TimerDefence defence = r.timer.timerdefence = Add<TimerDefence>(Obj("TimerDefence", r.timerGauge));
		defence.slider = Add<UISlider>(Obj("TimeBar", defence.gameObject));
		defence.challengeTimerText = Label("TimeLeft", defence.gameObject);
		r.timer.alarmPanel = Sprite("Alarm", r.ui, "alarm").gameObject;

		r.mission = Add<Mission>(Obj("Mission", null, "Mission"));
		r.tutorials = BuildTutorials(manager);

		Add<BuffCache>(Obj("Cache", null, "Cache")).buffList = Buffs(p);
		Add<PoolManagerCustom>(Obj("PoolManager", null, "PoolManager"));
		GameObject focus = Obj("Focus", null, "Focus");
		focus.transform.position = new Vector3(5f, 5f, -2f);
		Add<ChloryFocus>(focus);
		Clip(focus, "FocusIn", 0.3f);
		GameObject focusCell = Obj("FocusCell", null, "FocusCell");
		focusCell.transform.position = new Vector3(5f, 5f, -2f);
		Clip(focusCell, "FocusIn", 0.3f);
		r.input = Obj("Touchable", null, "Touchable");
		InputManager input = Add<InputManager>(r.input);
		input.gameBoard = board;
		input.cam = cam.GetComponent<Camera>();

		BuildSkills(r);
		BuildPause(r);
		r.missionPanel = MissionPanelPrefab();
		board.itemManager = r.items;
		board.timer = r.timer;
		board.otherItem = r.skills;
		return r;
	}

	/// <summary>The three mission slots (text, star, medal, animator) that the game manager instantiates.</summary>
	static GameObject MissionPanelPrefab()
	{
		GameObject go = Obj("MissionPanel");
		Missionpanel panel = Add<Missionpanel>(go);
		for (int i = 0; i < 3; i++)
		{
			GameObject slot = Obj("Mission" + (i + 1), go);
			Missions m = panel.mission[i] = new Missions();
			m.missionText = Label("Text", slot);
			m.missionStar = Sprite("Star", slot, "time_star");
			m.missionMedal = Sprite("Medal", slot, "medal");
			m.missionAnimation = Add<Animator>(slot);
		}
		return Engine.Prefab(go);
	}
}
