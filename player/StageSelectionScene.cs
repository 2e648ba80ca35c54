// Builder of the map scene (StageSelection): the map, scrolled by a drag, with 7 chapters of 15 level buttons and a
// rock after each, the chapter unlock, the map's popups and tutorial, the challenge button and the option and setting
// drawer.
using UnityEngine;

public static partial class Scenes
{
	static void BuildStageSelection()
	{
		MainCamera();

		// The map: a camera that glides along it and two parallax layers.
		GameObject map = Obj("Map");
		SpringScroll scroll = Add<SpringScroll>(map);
		GameObject mapCam = Obj("MapCamera", map);
		scroll.mCameraTransform = mapCam.transform;
		scroll.resizecamera = new[] { Add<Camera>(mapCam) };
		scroll.iphonerate = 1f;
		scroll.ipadrate = 1f;
		scroll.mp = new[] { Layer("FarLayer", map, 0.8f), Layer("NearLayer", map, 0.4f) };
		// A drag moves the map camera along the map (1920 map units to a screen's width), between the first and the
		// last level's place; SpringScroll then spawns the levels of the view entered.
		UIDraggableCamera drag = Add<UIDraggableCamera>(mapCam);
		drag.scale = Vector2.one * (1920f / Screen.width);
		UIWidget area = Add<UIWidget>(Obj("MapArea", map));
		area.transform.localPosition = new Vector3(5970f, 0f, 0f);
		area.width = 11740 + 1920;
		area.height = 1080;
		drag.rootForBounds = area.transform;

		GameObject chapterData = Obj("ChapterData", map, "ChapterData");
		StageSelectionRockAnimation rocks = Add<StageSelectionRockAnimation>(chapterData);
		rocks.scroll = scroll;
		scroll.chapterData = rocks;
		GameObject selectionObj = Obj("LevelSelection", map, "StageSelection");
		LevelSelection selection = Add<LevelSelection>(selectionObj);
		scroll.levelSelection = selection;
		ChapterFrame[] chapters = new ChapterFrame[7];
		for (int c = 0; c < 7; c++)
			chapters[c] = Chapter(c + 1, selectionObj, rocks);
		rocks.chapters = chapters;
		selection.chapters = chapters;

		// The map's popups: no sunlight, challenge opened and the UI tutorial (StageSelectionDialog); the skill
		// unlock after a rock breaks (tag Popup).
		GameObject popups = Obj("StageSelectionDialog", null, "Popup");
		StageSelectionDialog dialog = Add<StageSelectionDialog>(popups);
		Add<SkillUnlockPopup>(popups);
		GameObject tutorialObj = Obj("UITutorial", popups);
		UITutorial tutorial = Add<UITutorial>(tutorialObj);
		tutorial.background = Obj("TutorialBackground", tutorialObj);
		// Its state machine: Init shows the first page, Next each following one, and past the last it ends the tutorial.
		PlayMakerFSM fsm = tutorial.fsm = Add<PlayMakerFSM>(tutorialObj);
		fsm.AddState("Idle", null).transitions["Init"] = "Page1";
		for (int i = 1; i <= 3; i++)
		{
			GameObject page = Obj("TutorialPage" + i, tutorial.background);
			LocalizedLabel("Tutorial", page, "Map_Tutorial_0" + i);
			fsm.AddState("Page" + i, page).transitions["Next"] = i < 3 ? "Page" + (i + 1) : "End";
		}
		fsm.AddState("End", null, "FinishTutorial");
		Button("TutorialNext", tutorial.background, tutorial, "BackClick");
		Button("TutorialDone", tutorial.background, tutorial, "FinishTutorial");
		dialog.TutorialGo = tutorial;

		// The option panel reloads the saved challenge run when enabled, before the challenge button shows it.
		BuildOptionPanel();
		BuildChallengeButton();
	}

	static movePanel Layer(string name, GameObject map, float rate)
	{
		movePanel layer = new movePanel();
		layer.go = Obj(name, map).transform;
		layer.moverate = rate;
		return layer;
	}

	/// <summary>One chapter: 15 level buttons (Level1..Level105), the rock that closes the way on and its button.</summary>
	static ChapterFrame Chapter(int number, GameObject parent, StageSelectionRockAnimation rocks)
	{
		GameObject frameObj = Obj("Chapter" + number, parent);
		ChapterFrame frame = Add<ChapterFrame>(frameObj);
		for (int i = 0; i < 15; i++)
		{
			int n = (number - 1) * 15 + i + 1;
			GameObject go = Obj("Level" + n, frameObj);
			Level level = Add<Level>(go);
			// The button lists the level; a tap reaches Level.OnClick.
			Add<UIButton>(go);
			level.level = n;
			level.road = Sprite("Road", go);
			level.label = Label("Number", go, n.ToString());
			level.lockimg = Sprite("Lock", go, "lock");
			level.cover = Sprite("Current", go, "current_level");
			level.stars = new[] { Sprite("Star1", go, "star"), Sprite("Star2", go, "star"), Sprite("Star3", go, "star") };
			frame.levels[i] = level;
		}
		GameObject rockObj = Obj("Rock", frameObj);
		Clip(rockObj, "Rock_Idle", 1f);
		Clip(rockObj, "Rock_Break", 1.5f, 0.5f, "SoundBroke", 1.5f, "FinishedRockAnimation");
		frame.rock = Add<RockAnimation>(rockObj);
		frame.nextButton = Button("Next", frameObj, rocks, "ButtonNextClick").gameObject;
		return frame;
	}

	/// <summary>The challenge entry (tag ChallengeBtn) with its saved run.</summary>
	static void BuildChallengeButton()
	{
		GameObject go = Obj("ChallengeButton", null, "ChallengeBtn");
		ChallengeButton button = Add<ChallengeButton>(go);
		button.activeGo = Obj("ChallengeOpen", go);
		button.activeTitle = Sprite("ChallengeTitle", button.activeGo);
		Button("ChallengePlay", button.activeGo, Add<ChallengeStart>(go), "ButtonStartClick");
		button.inactiveGo = Obj("ChallengeLocked", go);
		button.inactiveTitle = Sprite("ChallengeLockedTitle", button.inactiveGo);
		button.progressGo = Obj("ChallengeProgress", go);
		button.challengeLevel = Label("ChallengeLevel", button.progressGo);
		button.challengeStar = Label("ChallengeStar", button.progressGo);
		button.defaultGo = Obj("ChallengeNew", go);
	}

	/// <summary>The option drawer and the settings in it.</summary>
	static void BuildOptionPanel()
	{
		GameObject go = Obj("OptionPanel");
		OptionPanel option = Add<OptionPanel>(go);
		Clip(go, "backPanelAnimation", 0.3f, 0.3f, "EndAni");
		Clip(go, "backPanelAnimationClose", 0.3f, 0.3f, "EndAni");
		option.buttonCover = Obj("ButtonCover", go);
		Button("Option", go, option, "ButtonOptionClickm");
		Button("Invite", go, option, "InviteClick");
		// The help pages and the skill list open from the drawer as new copies; their close button destroys them.
		GameObject help = Engine.Prefab(BuildHelpDialog());
		GameObject skills = Engine.Prefab(BuildSkillDialog());
		CallButton("Help", go, () => Object.Instantiate(help));
		CallButton("Skills", go, () => Object.Instantiate(skills));

		GameObject settingObj = Obj("SettingPanel", go);
		SettingPanel setting = Add<SettingPanel>(settingObj);
		UIButton sound = Button("Sound", settingObj, setting, "ButtonBGMClick");
		setting.uiBtnSound = sound;
		setting.btnsound = Add<UISprite>(sound.gameObject);
		UIButton language = Button("Language", settingObj, setting, "ButtonLanguageClick");
		setting.uiBtnLanguage = language;
		setting.btnlanguage = Add<UISprite>(language.gameObject);
		setting.langs = new[] { "English", "Korean", "Spanish", "Russian" };
		UILabel title = Label("SettingTitle", settingObj);
		TitleText titleText = Add<TitleText>(title.gameObject);
		titleText.key = "Title";
		titleText.RefreshTexture();
		setting.title = title.gameObject;
		UIButton facebook = Button("Facebook", settingObj, setting, "ButtonFacebookClick");
		setting.facebookBtn = facebook;
		setting.facebookicon = Add<UISprite>(facebook.gameObject);
		setting.facebookLogin = facebook.gameObject;
		Button("Mail", settingObj, setting, "ButtonMailClick");
		Button("Reset", settingObj, setting, "ButtonInitializeClick");
		Button("Restore", settingObj, setting, "ButtonRestoreClick");
	}

	/// <summary>newTutorialDialog: two animated help pages with back and next buttons.</summary>
	static GameObject BuildHelpDialog()
	{
		GameObject go = Obj("HelpDialog");
		newTutorialDialog dialog = Add<newTutorialDialog>(go);
		dialog.uitween = Add<TweenScale>(go);
		dialog.uitween.duration = 0.3f;
		dialog.newTutorials = new NewTutorial[2];
		for (int i = 0; i < 2; i++)
		{
			NewTutorial page = new NewTutorial();
			page.TutorialPanel = Obj("HelpPage" + (i + 1), go);
			LocalizedLabel("HelpText", page.TutorialPanel, "Help_0" + (i + 1));
			page.firstAniObj = Obj("HelpAnimation", page.TutorialPanel);
			page.AniName = "Tutorial" + (i + 1);
			Clip(page.firstAniObj, page.AniName, 2f);
			page.aniObjs = new GameObject[0];
			dialog.newTutorials[i] = page;
		}
		dialog.btnnext = Button("HelpNext", go, dialog, "ButtonNextClick").gameObject;
		dialog.btnbefore = Button("HelpBack", go, dialog, "ButtonBeforeClick").gameObject;
		CloseButton("HelpClose", go).panel = dialog.uitween;
		return go;
	}

	/// <summary>newDialog_Skill: the four skills, locked until their unlock dialog was seen.</summary>
	static GameObject BuildSkillDialog()
	{
		GameObject go = Obj("SkillDialog");
		newDialog_Skill dialog = Add<newDialog_Skill>(go);
		dialog.skill1Title = Label("Skill1Title", go);
		dialog.skill1Message = Label("Skill1Message", go);
		dialog.New1 = Sprite("New1", go, "new").gameObject;
		dialog.skill2Title = Label("Skill2Title", go);
		dialog.skill2Message = Label("Skill2Message", go);
		dialog.Lock2 = Sprite("Lock2", go, "lock").gameObject;
		dialog.New2 = Sprite("New2", go, "new").gameObject;
		dialog.skill3Title = Label("Skill3Title", go);
		dialog.skill3Message = Label("Skill3Message", go);
		dialog.Lock3 = Sprite("Lock3", go, "lock").gameObject;
		dialog.New3 = Sprite("New3", go, "new").gameObject;
		dialog.skill4Title = Label("Skill4Title", go);
		dialog.skill4Message = Label("Skill4Message", go);
		dialog.Lock4 = Sprite("Lock4", go, "lock").gameObject;
		dialog.New4 = Sprite("New4", go, "new").gameObject;
		CloseButton("SkillsClose", go);
		return go;
	}

	static newDialog_Close CloseButton(string name, GameObject dialog)
	{
		GameObject go = Obj(name, dialog);
		newDialog_Close close = Add<newDialog_Close>(go);
		close.parent = dialog;
		Add<UIButton>(go).onClick.Add(new EventDelegate(close, "CloseClick"));
		return close;
	}

	/// <summary>A tappable object whose On Click runs a call set up in the scene (e.g. opening a copy of a prefab).</summary>
	static UIButton CallButton(string name, GameObject parent, EventDelegate.Callback call)
	{
		UIButton button = Add<UIButton>(Obj(name, parent));
		button.onClick.Add(new EventDelegate(call));
		return button;
	}
}
