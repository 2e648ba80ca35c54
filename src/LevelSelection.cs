using UnityEngine;

/// <summary>
/// The level map (tag StageSelection): numbers and shows the level buttons of the 7 chapter
/// frames, shows the rock of the top open chapter, and starts a level when one is tapped.
/// </summary>
public class LevelSelection : MonoBehaviour {
	public ChapterFrame[] chapters = new ChapterFrame[7];
	public AudioClip soundClick;

	bool ready;
	bool loading;

	/// <summary>
	/// Also sent by name after the saved data is reset, to show the map again from it.
	/// </summary>
	void Start() {
		ready = true;
		loading = false;
		for(int c = 0; c < chapters.Length; c++) {
			if(chapters[c] == null) {
				continue;
			}
			// A chapter up to maxchapter is open; a level that already has a score (the first one
			// of a chapter whose rock is being opened) is open too.
			bool chapterOpen = c < StaticManager.maxchapter;
			for(int i = 0; i < chapters[c].levels.Length; i++) {
				Level lvl = chapters[c].levels[i];
				if(lvl == null) {
					continue;
				}
				lvl.level = c * 15 + i + 1;
				lvl.selection = this;
				lvl.state = (chapterOpen || StaticManager.levelscore[lvl.level] != -1) ? Level.State.OPEN : Level.State.LOCK;
			}
			// Only the top open chapter shows its rock and the button on it.
			if(c == StaticManager.maxchapter - 1) {
				chapters[c].ShowNextButtonRock();
			} else {
				chapters[c].HideAll();
			}
		}
		// The status bar lives on through scene loads: redraw its coins and stars from the values
		// the map is drawn from (after a reset the map is reloaded without the window stack).
		GameObject heartManager = GameObject.FindGameObjectWithTag("HeartManager");
		if(heartManager != null) {
			heartManager.SendMessage("RefreshText");
		}
	}

	/// <summary>
	/// from and to are chapter views (1 to 7; from is -1 at start). The level buttons of the
	/// chapters between them are shown and refreshed, all others are hidden.
	/// </summary>
	public void SpawnLevelUisAtView(int from, int to) {
		if(!ready) {
			Start();
		}
		int low = Mathf.Max(1, Mathf.Min(from, to));
		int high = Mathf.Max(from, to);
		for(int c = 0; c < chapters.Length; c++) {
			if(chapters[c] == null) {
				continue;
			}
			bool show = c + 1 >= low && c + 1 <= high;
			foreach(Level lvl in chapters[c].levels) {
				if(lvl == null) {
					continue;
				}
				lvl.gameObject.SetActive(show);
				if(show) {
					lvl.Refresh();
				}
			}
		}
	}

	/// <summary>
	/// Level labels are numbers, so a new language only needs a redraw.
	/// </summary>
	void ChangeLanguage() {
		RefreshAll();
	}

	/// <summary>
	/// Sent after a rock breaks with the first level of the chapter just opened.
	/// </summary>
	void ShowNextPresent(int level) {
		Level lvl = Find(level);
		if(lvl != null) {
			lvl.gameObject.SetActive(true);
			lvl.state = Level.State.OPEN;
		}
	}

	/// <summary>
	/// Starts a stage from its button: the level must be open and one sunlight must be left.
	/// </summary>
	public void SelectLevel(int level) {
		if(loading || level < 1 || level > StaticManager.maxlevel || StaticManager.levelscore[level] == -1) {
			return;
		}
		if(StaticManager.sunlight <= 0) {
			Singleton<DialogManager>.Instance.ShowNoSunlightPopup("stageselection");
			return;
		}
		loading = true;
		if(soundClick != null) {
			AudioManager.instance.PlayEffect(soundClick);
		}
		StaticManager.gameType = GameType.Stage;
		// Chapter is rounded up: level 15 is "c1_15", level 16 is "c2_16".
		int chapter = level % 15 == 0 ? level / 15 : level / 15 + 1;
		WindowData data = new WindowData("Temp_Loading");
		data.Add("sMapPath", "Maps/Chlory/c" + chapter + "_" + level);
		data.Add("iLevelIndex", level);
		Singleton<WindowManager>.Instance.LoadLevel(data);
	}

	Level Find(int level) {
		int c = (level - 1) / 15;
		int i = (level - 1) % 15;
		if(level < 1 || c >= chapters.Length || chapters[c] == null || i >= chapters[c].levels.Length) {
			return null;
		}
		return chapters[c].levels[i];
	}

	void RefreshAll() {
		foreach(ChapterFrame frame in chapters) {
			if(frame == null) {
				continue;
			}
			foreach(Level lvl in frame.levels) {
				if(lvl != null && lvl.gameObject.activeSelf) {
					lvl.Refresh();
				}
			}
		}
	}
}
