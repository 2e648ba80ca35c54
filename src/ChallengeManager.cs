/*
 * Runs one challenge level. Awake loads the level data and builds a mission panel sized to the
 * screen. Start freezes play and steps through PlayGame, Play or Playready, PlayStart and Play2,
 * with Invoke delays, before anything is unpaused. All pausing goes through PauseGame, PauseTimer
 * and PauseAnimation, which send messages to child behaviours, the input and item managers, the
 * timer, and every Animation, tk2d sprite and particle system in the scene. ShowSuccess and
 * ShowFail are coroutines guarded by the gameend flag, so whichever starts first does the
 * end-of-game work.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChallengeManager : MonoBehaviour
{
	public GameBoard board;
	public CutAnimation cutAniScript;

	public GameObject stageTimeUpPrefab;
	public GameObject stageEndPrefab;
	public GameObject missionPrefab;
	
	public Timer timer;
	
	public LevelData levelData;
	public ItemManager itemManager;
	public GameObject inputManager;

	public GameObject stageClear;
	public GameObject stageFinish;
	
	public GameObject goalPanel;
	
	private int level;
	
	bool isPlayGame;
	bool isShowPause = false;
	
	public UIButton pause;
	
	public GameItem[] otherItem;
	
	public GameObject missionpanelipad;
	public GameObject missionpaneliphone;
	public GameObject missionpanelnormal;
	
	public Mission mission;
	
	bool isConfirmMission;
	[HideInInspector] public GameObject missionpanel;

	void Awake()
	{
		// The level data comes from the window manager's current window data. The cast throws if
		// the stored value is some other type.
		WindowData data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		this.levelData = (LevelData) data.GetValue("LevelData");
		level = StaticManager.challengeLevel;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		// This runs in Awake so missionpanel and its clear callback exist before Start begins the
		// intro sequence.
		MakeMission();
		
		Analytics.instance.SendView("challenge_lvl_" + level);
	}
	
	/// <summary>
	/// Game and timer start frozen. Only Play2 unfreezes them, after the intro delays.
	/// </summary>
	void Start()
	{
		//게임 사이 텀
		PauseGame(true);
		PauseTimer(true);
		
		PlayGame();
		
		gameend = false;
	}

	void MakeMission()
	{
		// For example, 1024x768 gives 1.33 and the iPad panel, 960x640 gives 1.5 and the iPhone
		// panel, and 1136x640 gives 1.78 and the normal panel.
		float ratio = (float)Screen.width / (float)Screen.height;
		if (ratio < 1.49) {
			missionpanel = Object.Instantiate(missionpanelipad) as GameObject;
		} else if (1.49 <= ratio && ratio < 1.590) {
			missionpanel = Object.Instantiate(missionpaneliphone) as GameObject;
		} else {
			missionpanel = Object.Instantiate(missionpanelnormal) as GameObject;
		}
		missionpanel.transform.localPosition = Vector3.zero;
		
		mission.panel = missionpanel.GetComponent<Missionpanel>();
		// The panel reports a cleared mission by its index through MissionClearCallback.
		mission.panel.SetClearCallback(MissionClearCallback);

	}
	
	/// <summary>
	/// There is one flag per mission, indexed 0 to 2. Any other index throws.
	/// </summary>
	bool[] missionClear = new bool[3];
	void MissionClearCallback(int index)
	{
		// A repeated report for the same mission adds time only once, but timer.Refresh still runs
		// on every call.
		if(!missionClear[index])
		{
			missionClear[index] = true;
			switch(index)
			{
			case 0:
				// The float bonus is truncated toward zero, so 7.9 adds 7 seconds.
				StaticManager.challengeTime += (int)mission1ClearAddTime;
				break;
			case 1:
				StaticManager.challengeTime += (int)mission2ClearAddTime;
				break;
			case 2:
				StaticManager.challengeTime += (int)mission3ClearAddTime;
				break;
			}
		}
		timer.Refresh();
	}
	
	#region PauseMenu

	/// <summary>
	/// Raises the pause close event.
	/// </summary>
	/// <param name="isForce">isForce force.</param>
	void OnPauseClose(bool isForce)
	{
		// A forced close returns early and leaves game, timer and animations paused.
		if (isForce) return;

		// Until Play2 sets isPlayGame, closing the menu resumes only animations. Game and timer
		// stay frozen for the intro sequence.
		if (isPlayGame)
		{
			this.PauseGame( false );
			this.PauseTimer( false );
		}
		this.PauseAnimation(false);
	}
	
	/// <summary>
	/// Shows the pause menu.
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	public void ShowPauseMenu( bool isShow )
	{
		// Repeated calls with the same state do nothing. This keeps the pause and resume steps
		// from running twice.
		if( isShowPause == isShow ) return;
		
		isShowPause = isShow;
		if ( isShow )
		{
			cutAniScript.dismissAni();
			this.PauseGame( isShow );
			this.PauseTimer( isShow );
			this.PauseAnimation( isShow );
		}
		else
			this.OnPauseClose( false );
	}
	#endregion

	/// <summary>
	/// 성공보상.
	/// </summary>
	public IEnumerator ShowSuccess()
	{
		// Whichever of ShowSuccess or ShowFail runs first sets gameend, and the other then does
		// nothing.
		if (!gameend)
		{
			PreferencesManager.FinishChallenge();
			gameend = true;
			
			timer.SendMessage("EndGame");
			
			PauseTimer(true);
			pause.isEnabled = false;
			// These values are taken before the two-second wait, so the result reflects the moment
			// of success.
			int timeleft = timer.time;
			int totalChlorySeed = board.GetTotalControllableSeed();
			int totalSeed = board.GetTotalAllCellSeed();
			//튜토리얼 종료시키는
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "gameover", SendMessageOptions.DontRequireReceiver);

			StaticManager.GameOver();
			
			mission.GameEnd(timeleft, totalChlorySeed);
			
			//2초후
			yield return new WaitForSeconds(2f);
			
			// The game is frozen only after the wait, so the board keeps running for two seconds
			// while the timer is already stopped.
			PauseGame( true );
			board.SendMessage("destroyFocus");
			GameObject.FindGameObjectWithTag("Touchable").SendMessage( "OnUnselect" );
			GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
			missionpanel.SendMessage("GameEnd");
			
			this.ShowPauseMenu( true );
			
			stageClear.SetActive(true);
			// stageClear receives these seven values as one object array in this order.
			object[] param = {timeleft, totalChlorySeed, totalSeed, StaticManager.challengeLevel, mission1text, mission2text, mission3text};
			stageClear.SendMessage("SetClearData", param);
		}
	}
	
	/// <summary>
	/// This freezes the game and shows the end object without setting gameend or calling
	/// PreferencesManager.
	/// </summary>
	public void ChallengeFail()
	{
		PauseGame(true);
		PauseTimer(true);
		
		stageEndPrefab.SetActive(true); 
	}
	
	public IEnumerator ShowFail()
	{
		// Unlike the success path, this waits only 0.5 seconds and never calls PauseGame or
		// ShowPauseMenu.
		if (!gameend)
		{
			PreferencesManager.FinishChallenge();
			gameend = true;
			
			timer.SendMessage("EndGame");

			PauseTimer(true);
			pause.isEnabled = false;
			//튜토리얼 종료시키는
			GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "gameover", SendMessageOptions.DontRequireReceiver);

			StaticManager.GameOver();
			
			//0.5초후
			yield return new WaitForSeconds(0.5f);
	
			board.SendMessage("destroyFocus");
			GameObject.FindGameObjectWithTag("UISkill").SendMessage("GameOver");
			
			stageFinish.SetActive(true);	
		}
	}

	#region Pause 화면

	void OnApplicationPause( bool isPause )
	{
		// On resuming the app, the pause menu opens unless a tutorial or popup object is present.
		// The Pause UI is told to show only once play has started.
		if( !isPause ) 
		{
			if(((GameObject.FindGameObjectWithTag("Tutorial_Component")) == null && ( (GameObject.FindGameObjectWithTag("Popup_Component") )== null )))
			{
				this.ShowPauseMenu( true );
				if ( isPlayGame )
					GameObject.FindGameObjectWithTag( "Pause" ).SendMessage( "ShowPause" );
			}
		
		}
	}
	
	string mission1text = string.Empty;
	string mission2text = string.Empty;
	string mission3text = string.Empty;
	private void setMission(string missionType)
	{
		// For example, "a,b,c,70,x" gives mission texts a, b and c and a rate of 70. Empty entries
		// are dropped, so fewer than five real fields leave everything unset and Play skips the
		// mission dialog.
		string[] fields = missionType.Split(new string[]{","}, System.StringSplitOptions.RemoveEmptyEntries);
		if(fields.Length >= 5)
		{
			mission1text = fields[0];
			mission2text = fields[1];
			mission3text = fields[2];
			missionrate = int.Parse( fields[3] );
			
			missionpanel.SendMessage("setMission", missionType);

			// The level's challengeTime components are treated as running totals. For example,
			// x=10, y=25 and z=45 give bonuses of 10, 15 and 20.
			mission1ClearAddTime = levelData.challengeTime.x;
			mission2ClearAddTime = levelData.challengeTime.y - mission1ClearAddTime;
			mission3ClearAddTime = levelData.challengeTime.z - mission1ClearAddTime - mission2ClearAddTime;
		}
	}
	
	void PlayGame()
	{
		PauseAnimation( true );

		// Level 1 shows the goal panel and waits for Playready. Other levels go on to Play after
		// one second.
		if(StaticManager.challengeLevel == 1)
		{
			goalPanel.SetActive( true );
		}
		else
		{
			Invoke("Play", 1f);
		}
	}

	private int missionrate;

	public void Playready()
	{
		// The isConfirmMission flag makes sure a repeated confirm cannot start the sequence twice.
		if(!isConfirmMission)
		{
				goalPanel.SetActive(false);
				isConfirmMission = true;
				Play();
		}		
	}
	
	void Play()
	{
		// The dialog's OK button calls PlayStart on this object by name through its receiver.
		if(mission1text != string.Empty)
		{
			GameObject go = Instantiate(missionPrefab) as GameObject;
			go.transform.localPosition = Vector3.zero;
			ChallengeMissionDialog dialog = go.GetComponent<ChallengeMissionDialog>();
			dialog.receiver = this.gameObject;
			dialog.OkFunctionName = "PlayStart";
			dialog.mission1text = "missiontext_" + mission1text;
			dialog.mission2text = "missiontext_" + mission2text;
			dialog.mission3text = "missiontext_" + mission3text;
			dialog.missionrate = missionrate;
			go.SetActive(true);
			
			if(missionpanel != null)
			{
				missionpanel.SendMessage("AppearAnimation");
			}
		}
		else
		{
			PlayStart();
		}
	}

	void PlayStart()
	{
		Invoke("Play2", 1.2f);
	}
	
	private void Play2()
	{
		isPlayGame = true;
		this.PauseTimer( false );
		this.PauseGame( false );
		this.PauseAnimation( false );
		// Clearing isShowPause here stops the next ShowPauseMenu(true) from being treated as a
		// repeat.
		isShowPause = false;
		
		GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", "start", SendMessageOptions.DontRequireReceiver);
		
	}
	
	/// <summary>
	/// 애니메이션.
	/// </summary>
	/// <param name="isPause"></param>
	private void PauseAnimation( bool isPause )
	{
		GameObject pauseAnimationObj = GameObject.FindGameObjectWithTag("pause_Animation");
		
		// This static flag is shared by every GameItem.
		GameItem.ispause = isPause;
		
		Animation[] list = (Animation[])FindObjectsOfType( typeof ( Animation ) );
	
		foreach ( Animation target in list )
		{
			foreach ( AnimationState state in target )
			{
				// The pause_Animation object and the four item slots are left out here. otherItem
				// must hold at least four non-null entries.
				if(target.gameObject != pauseAnimationObj && target.gameObject != otherItem[0].gameObject && target.gameObject != otherItem[1].gameObject && target.gameObject != otherItem[2].gameObject && target.gameObject != otherItem[3].gameObject)
				{
					if ( isPause )
					{
						state.speed = 0;
					}
					else
					{
						state.speed = 1;
					}
				}
			}
			
			// Item animations use state-specific speeds instead of plain 0 and 1.
			for(int i = 0; i < 4; i++)
			{
				if(target.gameObject == otherItem[i].gameObject)
				{	
					if ( otherItem[i].state == States.COOLING )
					{
						if ( isPause )
						{
							otherItem[i].GetComponent<Animation>()["Cooling"].speed = 0;
						}
						else
						{
							if ( level == 3 )
							{
								otherItem[i].GetComponent<Animation>()["Cooling"].speed = 0.2f;
							}
							else
							{
								// A coolingDuration of 5 gives speed 0.2, which stretches the
								// cooling clip five times. Level 3 always uses 0.2.
								otherItem[i].GetComponent<Animation>()["Cooling"].speed = 1 / otherItem[i].coolingDuration;
							}
						}
					}
					else if( otherItem[i].state == States.NO_MONEY_COOLING)
					{
						if ( isPause )
						{
							otherItem[i].GetComponent<Animation>()["NoMoneyCooling"].speed = 0;
						}
						else
						{
							if ( level == 3 )
							{
								otherItem[i].GetComponent<Animation>()["NoMoneyCooling"].speed = 0.2f;
							}
							else
							{
								otherItem[i].GetComponent<Animation>()["NoMoneyCooling"].speed = 1 / otherItem[i].coolingDuration;
							}
						}
					}
					else
					{
						if ( isPause )
						{
							otherItem[i].GetComponent<Animation>()["Init"].speed = 0;
							otherItem[i].GetComponent<Animation>()["DoubleClickUse"].speed = 0;
							otherItem[i].GetComponent<Animation>()["OneClickUse"].speed = 0;
							otherItem[i].GetComponent<Animation>()["LockOn"].speed = 0;
						}
						else
						{
							otherItem[i].GetComponent<Animation>()["Init"].speed = 1;
							otherItem[i].GetComponent<Animation>()["DoubleClickUse"].speed = 1;
							otherItem[i].GetComponent<Animation>()["OneClickUse"].speed = 1;
							otherItem[i].GetComponent<Animation>()["LockOn"].speed = 1;
						}
					}
				}
			}
		}
		
		// tk2d sprites are stopped and played rather than speed-scaled.
		tk2dAnimatedSprite[] tkAnis = (tk2dAnimatedSprite[])FindObjectsOfType(typeof(tk2dAnimatedSprite));
		foreach(tk2dAnimatedSprite tkAni in tkAnis)
		{
			if ( isPause )
				tkAni.Stop();
			else
				tkAni.Play();
		}
		
		// Particle systems are paused on pause and played again on resume.
		ParticleSystem[] particles = (ParticleSystem[])FindObjectsOfType( typeof(ParticleSystem) );
		
		foreach ( ParticleSystem particle in particles )
		{
			if ( isPause )
			{
				particle.Pause();
			}
			else
			{
				particle.Play();
			}
		}
	}
	
	/// <summary>
	/// This freezes game and timer and shows the time-up object.
	/// </summary>
	private void ChallengeTimeUp()
	{
		PauseGame(true);
		PauseTimer(true);
		stageTimeUpPrefab.SetActive(true);
	}
	
	/// <summary>
	/// This resumes game and timer only. Animations stay in whatever state PauseAnimation last set.
	/// </summary>
	private void Restart()
	{
		this.PauseGame( false );
		this.PauseTimer( false );
	}
	
	private void PauseGame( bool isPause )
	{
		// Only PausibleBehaviour components on this object or its children are reached. The input
		// and item managers are told by message.
		PausibleBehaviour[] listeners = gameObject.GetComponentsInChildren<PausibleBehaviour>();
		
		foreach( PausibleBehaviour listener in listeners )
		{
			listener.Pause( isPause );
		}

		this.inputManager.SendMessage( "PuaseInput", isPause );
		itemManager.BroadcastMessage("Pause", isPause);
	}
	
	private void PauseTimer( bool isPause )
	{
		timer.SendMessage( "OnTimerPause", isPause );
	}
	#endregion

	/// <summary>
	/// These bonus seconds are set in setMission. They stay 0 if it never runs.
	/// </summary>
	float mission1ClearAddTime;
	float mission2ClearAddTime;
	float mission3ClearAddTime;
	
	bool gameend;
	
	/// <summary>
	/// Clearing isPlayGame means later pause closes and app resumes no longer unpause game and
	/// timer or show the Pause UI.
	/// </summary>
	public void EndPlaying()
	{
		isPlayGame = false;
	}
}
