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
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		Camera camera = Add<Camera>(cam);
		camera.orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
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
		GameObject comment = Obj("Comment", manager, "Comment");
		TutorialCommentManager comments = Add<TutorialCommentManager>(comment);
		comments.commentbackground = Add<TweenAlpha>(Obj("CommentBack", comment));
		comments.ancL = Obj("AnchorLeft", comment);
		comments.ancC = Obj("AnchorCenter", comment);
		r.tutorials = Add<TutorialManager>(Obj("TutorialManager", manager, "TutorialManager"));
		r.tutorials.comment = comment;
		r.tutorials.loader = manager;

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
		input.cam = camera;

		BuildSkills(r);
		BuildPause(r);
		r.missionPanel = MissionPanelPrefab();
		board.itemManager = r.items;
		board.timer = r.timer;
		board.otherItem = r.skills;
		return r;
	}

	/// <summary>The four skill buttons under the ItemManager (each a GameItem with its Item, button and state clips),
	/// and the UISkill panel that plays their effects.</summary>
	static void BuildSkills(Round r)
	{
		GameObject itemsObj = Obj("ItemManager", r.ui, "ItemManager");
		r.items = Add<ItemManager>(itemsObj);
		r.items.frameList = new GameObject[0];
		Item.Type[] types = { Item.Type.SEED_MINUS, Item.Type.SEED_SPEED_UP, Item.Type.SEED_PLUS, Item.Type.CHANGE_TO_CHLORY };
		string[] icons = { "skill_attack", "skill_heal", "skill_recycle", "skill_conversion" };
		r.skills = new GameItem[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject go = Obj("Skill" + (i + 1), itemsObj);
			GameItem item = r.skills[i] = Add<GameItem>(go);
			UIButton button = Add<UIButton>(go);
			button.onClick.Add(new EventDelegate(item, "OnClickItem"));
			Item kind = item.itemType = Add<Item>(go);
			kind.type = types[i];
			kind.index = i + 1;
			kind.parentObj = itemsObj;
			item.type = types[i] == Item.Type.SEED_SPEED_UP ? GameItem.Types.ONE_CLICK : GameItem.Types.DOUBLE_CLICK;
			item.itemManager = r.items;
			item.itemIndex = i + 1;
			item.ReadyEffect = r.pieces.particle;
			item.skillicon = Sprite("Icon", go, icons[i]);
			item.pricego = Obj("Price", go);
			item.pricelabel = Label("PriceText", item.pricego);
			item.rewardgo = Obj("Reward", go);
			item.rewardlabel = Label("RewardText", item.rewardgo);
			foreach (string state in new[] { "Init", "Cooling", "NoMoneyCooling", "LockOn", "OneClickUse", "DoubleClickUse", "Lock", "NoMoney" })
				Clip(go, state, state == "Init" || state == "Lock" ? 0.5f : 1f, state == "Init" || state == "Lock" ? 0.5f : 1f, "OnCompleteAnimation");
		}
		for (int i = 0; i < 4; i++)
		{
			GameItem[] others = new GameItem[3];
			for (int j = 0, k = 0; j < 4; j++) if (j != i) others[k++] = r.skills[j];
			r.skills[i].otherItem = others;
		}
		SkillPanel panel = Add<SkillPanel>(Obj("UISkill", r.ui, "UISkill"));
		panel.skill1ani = panel.skill4ani = r.pieces.skillAni;
		panel.skill2effect = r.pieces.healEffect;
		panel.Skill1 = r.skills[0].gameObject;
		panel.Skill2 = r.skills[1].gameObject;
		panel.Skill3 = r.skills[2].gameObject;
		panel.Skill4 = r.skills[3].gameObject;
	}

	/// <summary>The pause button and panel: the panel's clips, tweens, sound button and the broken-sunlight animation
	/// whose events leave or replay the round.</summary>
	static void BuildPause(Round r)
	{
		GameObject go = Obj("Pause", r.ui, "Pause");
		PausePanel panel = Add<PausePanel>(go);
		r.pause = Button("PauseButton", r.ui, panel, "ButtonPauseClick");
		panel.otherItem = r.skills;
		panel.uiback = Obj("PanelBack", go);
		foreach (string clip in new[] { "pausePanelOpen", "pausePanelClose", "pausePanelOpenChallenge", "pausePanelCloseChallenge" })
			Clip(panel.uiback, clip, 0.3f);
		panel.PanelBackTweener = Add<TweenPosition>(panel.uiback);
		panel.PanelBackAlpha = Add<TweenAlpha>(Obj("Dim", go));
		panel.PanelTutorialAlpha = Add<TweenAlpha>(Obj("TutorialDim", go));
		panel.stageText = Obj("StageText", panel.uiback);
		panel.btnsound = Sprite("SoundIcon", panel.uiback);
		panel.uiBtnSound = Button("PauseSound", panel.uiback, panel, "ButtonMuteClick");
		Button("PauseExit", panel.uiback, panel, "ButtonExitClick");
		Button("PauseReplay", panel.uiback, panel, "ButtonReplayClick");
		GameObject broken = panel.brokenSunlightAni = Obj("BrokenSunlight", go);
		Add<BrokeSunlightAni>(broken);
		Clip(broken, "brokenSunlight_exit", 1f, 0.3f, "SoundBroke", 1f, "EndExitAni");
		Clip(broken, "brokenSunlight_replay", 1f, 0.3f, "SoundBroke", 1f, "EndReplayAni");
		broken.SetActive(false);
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
