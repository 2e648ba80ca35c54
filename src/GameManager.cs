/*
 * Drives one level's play session. Awake picks the mission panel for the screen shape, and Start
 * freezes everything and schedules PlayGame. PlayGame shows the mission goal dialog, whose action
 * leads through Play and Play2 to PlayStart, which unfreezes the board, timer and animations.
 * Pausing has three separate parts, PauseGame, PauseTimer and PauseAnimation, which ShowPauseMenu
 * and the end-of-game coroutines combine. The static instance points at the live manager and is
 * cleared on destroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public static GameManager instance = null;

	public GameBoard gameBoard;

	public TutorialManager tutorialManager;

	public CutAnimation cutAniscript;

	public GameObject missionPrefab;

	private int level;

	public Timer timer;

	public LevelData levelData;

	public ItemManager itemManager;

	public GameObject inputManager;

	public GameObject skillreward;

	/// <summary>
	/// True from PlayStart until EndPlaying; closing the pause menu resumes the game and timer only
	/// while it is set.
	/// </summary>
	private bool isPlayGame;

	/// <summary>
	/// Guards ShowPauseMenu against repeating the state it is already in.
	/// </summary>
	private bool isShowPause;

	public UIButton pause;

	public GameItem[] otherItem;

	public GameObject timerguage;

	public GameObject missionpanelipad;

	public GameObject missionpaneliphone;

	public GameObject missionpanelnormal;

	[HideInInspector]
	public GameObject missionpanel;

	public Mission mission;

	public GameObject successPanel;

	public GameObject failPanel;

	private int missionrate;

	private string mission1text = string.Empty;

	private string mission2text = string.Empty;

	private string mission3text = string.Empty;

	private void Awake()
	{
		GameManager.instance = this;
		WindowData windowData = Singleton<WindowManager>.Instance.Peek();
		this.levelData = (LevelData)windowData.GetValue("LevelData");
		this.level = this.levelData.levelIndex;
		// Keeps the screen from dimming during play.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		this.MakeMission();
		Analytics.instance.SendView("stage_lvl_" + this.level.ToString());
	}

	private void Start()
	{
		this.PauseGame(true);
		this.PauseTimer(true);
		// Called after one second; the object tagged GameManager can also receive PlayGame from
		// GameStartMessage.
		base.Invoke("PlayGame", 1f);
		if (this.level == 1)
		{
			Handheld.PlayFullScreenMovie("chlory_intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
		}
	}

	private void OnDestroy()
	{
		GameManager.instance = null;
	}

	private void MakeMission()
	{
		// Picks a panel prefab by width over height: below 1.49 missionpanelipad, from 1.49 up to
		// 1.59 missionpaneliphone, else missionpanelnormal. Example: 1024x768 gives 1.33, 960x640
		// gives 1.5 and 1136x640 gives 1.78.
		float ratio = (float)Screen.width / (float)Screen.height;
		if (ratio < 1.49)
		{
			this.missionpanel = (GameObject)UnityEngine.Object.Instantiate(this.missionpanelipad);
		}
		else if (1.49 <= ratio && ratio < 1.59)
		{
			this.missionpanel = (GameObject)UnityEngine.Object.Instantiate(this.missionpaneliphone);
		}
		else
		{
			this.missionpanel = (GameObject)UnityEngine.Object.Instantiate(this.missionpanelnormal);
		}
		this.missionpanel.transform.localPosition = Vector3.zero;
		this.mission.panel = this.missionpanel.GetComponent<Missionpanel>();
	}

	/// <summary>
	/// A forced close does nothing. Otherwise animations always resume, but game and timer resume
	/// only once play has started, so closing a pause before PlayStart leaves the board frozen.
	/// </summary>
	private void OnPauseClose(bool isForce)
	{
		if (!isForce)
		{
			if (this.isPlayGame)
			{
				this.PauseGame(false);
				this.PauseTimer(false);
			}
			this.PauseAnimation(false);
		}
	}

	public void ShowPauseMenu(bool isShow)
	{
		if (this.isShowPause != isShow)
		{
			this.isShowPause = isShow;
			if (isShow)
			{
				this.cutAniscript.dismissAni();
				this.PauseGame(isShow);
				this.PauseTimer(isShow);
				this.PauseAnimation(isShow);
			}
			else
			{
				this.OnPauseClose(false);
			}
		}
	}

	/// <summary>
	/// Coroutine for a won level. It reads the time and seed counts before the two-second wait, so
	/// the clear screen shows values from the moment of winning, while the board and animations
	/// keep running during the wait. It then freezes everything through ShowPauseMenu and opens the
	/// success panel.
	/// </summary>
	public IEnumerator ShowSuccess()
	{
		PreferencesManager.FinishGame();
		this.PauseTimer(true);
		this.pause.isEnabled = false;
		if (this.timerguage != null)
		{
			this.timerguage.SetActive(false);
		}
		int time = this.timer.time;
		int totalChlorySeed = this.gameBoard.GetTotalControllableSeed();
		int totalSeed = this.gameBoard.GetTotalAllCellSeed();
		this.tutorialManager.OnTutorialEvent("gameover");
		StaticManager.GameOver();
		this.mission.GameEnd(time, totalChlorySeed);
		yield return new WaitForSeconds(2f);
		this.PauseGame(true);
		this.gameBoard.destroyFocus();
		GameObject.FindGameObjectWithTag("Touchable").SendMessage("OnUnselect");
		GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
		this.missionpanel.SendMessage("GameEnd");
		this.ShowPauseMenu(true);
		this.successPanel.SetActive(true);
		this.successPanel.GetComponent<StageClear>().SetClearData(new object[]
		{
			time,
			totalChlorySeed,
			totalSeed,
			this.levelData.levelIndex,
			this.mission1text,
			this.mission2text,
			this.mission3text
		});
		yield break;
	}

	/// <summary>
	/// Same opening as ShowSuccess with a one-second wait, but it skips mission scoring and leaves
	/// animations running, since ShowPauseMenu is not called.
	/// </summary>
	public IEnumerator ShowFail()
	{
		PreferencesManager.FinishGame();
		this.PauseTimer(true);
		this.pause.isEnabled = false;
		if (this.timerguage != null)
		{
			this.timerguage.SetActive(false);
		}
		this.tutorialManager.OnTutorialEvent("gameover");
		StaticManager.GameOver();
		yield return new WaitForSeconds(1f);
		this.PauseGame(true);
		this.gameBoard.destroyFocus();
		GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
		this.failPanel.SetActive(true);
		yield break;
	}

	private void OnApplicationPause(bool isPause)
	{
		// Acts only on resume and only when no tutorial or popup object is present, so the pause
		// menu does not cover those; the pause screen itself is shown only once play has started.
		if (!isPause && GameObject.FindGameObjectWithTag("Tutorial_Component") == null && GameObject.FindGameObjectWithTag("Popup_Component") == null)
		{
			this.ShowPauseMenu(true);
			if (this.isPlayGame)
			{
				GameObject.FindGameObjectWithTag("Pause").SendMessage("ShowPause");
			}
		}
	}

	/// <summary>
	/// Splits on commas, dropping empty entries, and needs at least five fields: three mission
	/// codes, an integer rate, and a fifth field this method does not read; the panel gets the
	/// whole string. Example: "a,b,c,2,d" sets the codes a, b and c and a rate of 2. Fewer fields
	/// leave the texts unchanged, and a non-numeric fourth field makes int.Parse throw.
	/// </summary>
	public void setMission(string missionType)
	{
		string[] fields = missionType.Split(new string[]
		{
			","
		}, StringSplitOptions.RemoveEmptyEntries);
		if (fields.Length >= 5)
		{
			this.mission1text = fields[0];
			this.mission2text = fields[1];
			this.mission3text = fields[2];
			this.missionrate = int.Parse(fields[3]);
			this.missionpanel.SendMessage("setMission", missionType);
		}
	}

	private void PlayGame()
	{
		// Animations stay frozen while the goal dialog is up; PlayStart unfreezes them.
		this.PauseAnimation(true);
		if (this.mission1text != string.Empty)
		{
			GameObject dialogObject = (GameObject)UnityEngine.Object.Instantiate(this.missionPrefab);
			dialogObject.transform.localPosition = Vector3.zero;
			MissionDialog dialog = dialogObject.GetComponent<MissionDialog>();
			string goalText = null;
			// A "normal" clear type shows the King goal when any mission code is "002" and the
			// Attack goal otherwise; other clear types show the Defense goal with missionTime
			// filled in as the seconds.
			if (this.levelData.clearType == "normal")
			{
				if (this.mission1text == "002" || this.mission2text == "002" || this.mission3text == "002")
				{
					goalText = Localization.Get("Game Goal King");
				}
				else
				{
					goalText = Localization.Get("Game Goal Attack");
				}
			}
			else
			{
				FormatLocalize formatLocalize = new FormatLocalize();
				formatLocalize.param["second"] = this.levelData.missionTime.ToString();
				goalText = formatLocalize.Get("Game Goal Defense");
			}
			dialog.SetAction(new Action(this.Play));
			dialog.SetData(goalText, this.missionrate, this);
			dialogObject.SetActive(true);
			if (this.missionpanel != null)
			{
				this.missionpanel.SendMessage("AppearAnimation");
			}
		}
		else
		{
			this.Play();
		}
	}

	private void Play()
	{
		// Play2 runs 1.2 seconds after the dialog's action or after a start without missions.
		base.Invoke("Play2", 1.2f);
	}

	private void Play2()
	{
		// Levels 3, 16, 31 and 46 each grant a one-time skill bonus, guarded by a stored flag for
		// each level: 10 of skill 1, 5 of skill 2, 3 of skill 3 or 3 of skill 4, added to the
		// current count. Play then waits for the dialog's OK, whose ReadytoPlay refreshes the item
		// displays before PlayStart.
		if (this.level == 3 || this.level == 16 || this.level == 31 || this.level == 46)
		{
			if (!PreferencesManager.GetItemReward(this.level))
			{
				PreferencesManager.SetItemReward(this.level, true);
				string textKey = null;
				if (this.level == 3)
				{
					textKey = "for_skill_tutorial1";
					PreferencesManager.SetItem(1, StaticManager.skill1 + 10);
				}
				else if (this.level == 16)
				{
					textKey = "for_skill_tutorial2";
					PreferencesManager.SetItem(2, StaticManager.skill2 + 5);
				}
				else if (this.level == 31)
				{
					textKey = "for_skill_tutorial3";
					PreferencesManager.SetItem(3, StaticManager.skill3 + 3);
				}
				else if (this.level == 46)
				{
					textKey = "for_skill_tutorial4";
					PreferencesManager.SetItem(4, StaticManager.skill4 + 3);
				}
				Singleton<DialogManager>.Instance.ShowOkDialog(textKey, new Action(this.ReadytoPlay));
			}
			else
			{
				this.PlayStart();
			}
		}
		else
		{
			this.PlayStart();
		}
	}

	private void ReadytoPlay()
	{
		for (int i = 0; i < this.otherItem.Length; i++)
		{
			this.otherItem[i].SendMessage("UpdateDisplay");
		}
		this.PlayStart();
	}

	private void PlayStart()
	{
		StaticManager.firstscene = 1;
		this.isPlayGame = true;
		this.PauseTimer(false);
		this.PauseGame(false);
		this.PauseAnimation(false);
		this.isShowPause = false;
		this.tutorialManager.OnTutorialEvent("start");
	}

	/// <summary>
	/// Sets the shared GameItem.ispause and freezes or resumes every Animation in the scene except
	/// those on the pause_Animation and notPause objects and on the first four otherItem entries,
	/// so otherItem needs at least four entries. Those item buttons get speeds chosen clip by clip
	/// instead. Then tk2d sprites are stopped or played and particle systems are paused or played.
	/// </summary>
	private void PauseAnimation(bool isPause)
	{
		GameObject pauseAnimationObj = GameObject.FindGameObjectWithTag("pause_Animation");
		GameObject notPauseObj = GameObject.FindGameObjectWithTag("notPause");
		GameItem.ispause = isPause;
		Animation[] animations = (Animation[])UnityEngine.Object.FindObjectsOfType(typeof(Animation));
		int i = 0;
		while (i < animations.Length)
		{
			Animation animation = animations[i];
			foreach (AnimationState animationState in animation)
			{
				if (animation.gameObject != pauseAnimationObj && animation.gameObject != notPauseObj && animation.gameObject != this.otherItem[0].gameObject && animation.gameObject != this.otherItem[1].gameObject && animation.gameObject != this.otherItem[2].gameObject && animation.gameObject != this.otherItem[3].gameObject)
				{
					if (isPause)
					{
						animationState.speed = 0f;
					}
					else
					{
						animationState.speed = 1f;
					}
				}
			}
			for (int j = 0; j < 4; j++)
			{
				if (animation.gameObject == this.otherItem[j].gameObject)
				{
					// A cooling clip resumes at its own pace, 0.2 on level 3 or 1 /
					// coolingDuration otherwise, rather than at speed 1.
					if (this.otherItem[j].state == States.COOLING)
					{
						if (isPause)
						{
							this.otherItem[j].GetComponent<Animation>()["Cooling"].speed = 0f;
						}
						else if (this.level == 3)
						{
							this.otherItem[j].GetComponent<Animation>()["Cooling"].speed = 0.2f;
						}
						else
						{
							this.otherItem[j].GetComponent<Animation>()["Cooling"].speed = 1f / this.otherItem[j].coolingDuration;
						}
					}
					else if (this.otherItem[j].state == States.NO_MONEY_COOLING)
					{
						if (isPause)
						{
							this.otherItem[j].GetComponent<Animation>()["NoMoneyCooling"].speed = 0f;
						}
						else if (this.level == 3)
						{
							this.otherItem[j].GetComponent<Animation>()["NoMoneyCooling"].speed = 0.2f;
						}
						else
						{
							this.otherItem[j].GetComponent<Animation>()["NoMoneyCooling"].speed = 1f / this.otherItem[j].coolingDuration;
						}
					}
					else if (isPause)
					{
						this.otherItem[j].GetComponent<Animation>()["Init"].speed = 0f;
						this.otherItem[j].GetComponent<Animation>()["DoubleClickUse"].speed = 0f;
						this.otherItem[j].GetComponent<Animation>()["OneClickUse"].speed = 0f;
						this.otherItem[j].GetComponent<Animation>()["LockOn"].speed = 0f;
					}
					else
					{
						this.otherItem[j].GetComponent<Animation>()["Init"].speed = 1f;
						this.otherItem[j].GetComponent<Animation>()["DoubleClickUse"].speed = 1f;
						this.otherItem[j].GetComponent<Animation>()["OneClickUse"].speed = 1f;
						this.otherItem[j].GetComponent<Animation>()["LockOn"].speed = 1f;
					}
				}
			}
			i++;
		}
		tk2dAnimatedSprite[] sprites = (tk2dAnimatedSprite[])UnityEngine.Object.FindObjectsOfType(typeof(tk2dAnimatedSprite));
		for (i = 0; i < sprites.Length; i++)
		{
			tk2dAnimatedSprite sprite = sprites[i];
			if (isPause)
			{
				sprite.Stop();
			}
			else
			{
				sprite.Play();
			}
		}
		ParticleSystem[] particleSystems = (ParticleSystem[])UnityEngine.Object.FindObjectsOfType(typeof(ParticleSystem));
		for (i = 0; i < particleSystems.Length; i++)
		{
			ParticleSystem particleSystem = particleSystems[i];
			if (isPause)
			{
				particleSystem.Pause();
			}
			else
			{
				particleSystem.Play();
			}
		}
	}

	private void PauseGame(bool isPause)
	{
		// Every PausibleBehaviour under this object is paused or resumed, then input and the item
		// manager are told by message.
		PausibleBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<PausibleBehaviour>();
		foreach (PausibleBehaviour pausibleBehaviour in componentsInChildren)
		{
			pausibleBehaviour.Pause(isPause);
		}
		this.inputManager.SendMessage("PuaseInput", isPause);
		this.itemManager.BroadcastMessage("Pause", isPause);
	}

	private void PauseTimer(bool isPause)
	{
		this.timer.OnTimerPause(isPause);
	}

	/// <summary>
	/// After this, a non-forced pause close keeps the game and timer frozen.
	/// </summary>
	public void EndPlaying()
	{
		this.isPlayGame = false;
	}
}
