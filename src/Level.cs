using UnityEngine;

/// <summary>
/// One level button on the map. state LOCK keeps it looking locked (its chapter is still behind
/// the rock); OPEN shows its own progress from StaticManager.levelscore: locked (-1), playable
/// (label, green road), stars, and the cover mark on the furthest open level. A tap starts it.
/// </summary>
public class Level : MonoBehaviour {
	public enum State {
		LOCK,
		OPEN
	}

	public int level;
	public UILabel label;
	public UISprite cover;
	public UISprite lockimg;
	public UISprite road;
	public UISprite[] stars;
	public Color openRoadColor = new Color(0.5882f, 0.9176f, 0.0863f, 1);
	public Color lockRoadColor = Color.gray;
	[HideInInspector]
	public LevelSelection selection;

	State _state = State.LOCK;
	int _starCount;

	public State state {
		get { return _state; }
		set {
			_state = value;
			Refresh();
		}
	}

	public int starCount {
		get { return _starCount; }
		set {
			_starCount = value;
			for(int i = 0; stars != null && i < stars.Length; i++) {
				stars[i].enabled = i < value;
			}
		}
	}

	/// <summary>
	/// Shows the level from the saved scores; -2 (skipped by paying) counts as open.
	/// </summary>
	public void Refresh() {
		int score = Score(level);
		bool playable = _state == State.OPEN && score != -1;
		label.text = level.ToString();
		label.enabled = playable;
		lockimg.enabled = !playable;
		road.color = playable ? openRoadColor : lockRoadColor;
		// The furthest open level carries the cover: the next one is still locked.
		cover.enabled = playable && Score(level + 1) == -1;
		starCount = playable ? Mathf.Max(score, 0) : 0;
	}

	int Score(int n) {
		if(n < 1 || n > StaticManager.maxlevel || n >= StaticManager.levelscore.Length) {
			return -1;
		}
		return StaticManager.levelscore[n];
	}

	void OnClick() {
		if(selection == null) {
			selection = (LevelSelection)FindObjectOfType(typeof(LevelSelection));
		}
		if(selection != null) {
			selection.SelectLevel(level);
		}
	}
}
