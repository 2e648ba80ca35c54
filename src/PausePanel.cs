/*
 * Controls the in-game pause panel: its slide animation and backdrop tweens, notifications sent
 * through SendMessage to objects found by tag, and the exit, replay, challenge exit, skip and mute
 * actions. Awake reads sound preferences, finds the audio, BGM and window managers, takes the
 * level index from the top window's data and picks open and close clip names by game type. Exit
 * and replay each start a broken-sunlight animation, guarded by onanimation. While inTutorial is
 * set, pausing skips the game manager and fades the tutorial overlay instead.
 */
using UnityEngine;

public class PausePanel : MonoBehaviour
{
	public GameObject uiback;
	public bool PanelOpen = false;
	public TweenPosition PanelBackTweener= null;
	public TweenAlpha PanelBackAlpha = null;
	public TweenAlpha PanelTutorialAlpha = null;
	public GameObject brokenSunlightAni;
	public GameObject stageText;
	
	private AudioManager audioManager;
	private BGMManager bgmManager;

	private bool onSound;
	public UISprite btnsound;
	public UIButton uiBtnSound;
	public GameItem[] otherItem;
	private bool inTutorial = false;
	private bool onanimation = false;
	private bool clicked = false;
	private int levelIndex = 1;
	private string animationOpen = string.Empty;
	private string animationClose = string.Empty;
	
	void Awake()
	{
		bool onMusic = PreferencesManager.GetBackgroundMusic();
        bool onEffect = PreferencesManager.GetSoundEffect();
		// Sound counts as on if either music or effects is on; the mute button then switches both
		// together.
		onSound = onMusic || onEffect;
		audioManager = GameObject.FindGameObjectWithTag("AudioManager").GetComponent<AudioManager>();
		bgmManager = GameObject.FindGameObjectWithTag("BGMManager").GetComponent<BGMManager>();
		WindowData windowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		// The cast requires the top window's iLevelIndex value to be a boxed int.
		levelIndex = (int)windowData.GetValue("iLevelIndex");
		// Game type 1 uses the plain clips; any other type uses the challenge variants.
		if(StaticManager.gameType == 1)
		{
			animationOpen = "pausePanelOpen";
			animationClose = "pausePanelClose";
		}
		else
		{
			animationOpen = "pausePanelOpenChallenge";
			animationClose = "pausePanelCloseChallenge";
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		PanelOpen= false;
		inTutorial = false;
		if(PanelBackTweener != null)
		{
			PanelBackTweener.Play(false);
		}
		if(PanelBackAlpha != null)
		{
			PanelBackAlpha.Play(false);
		}
		if(btnsound != null)
		{
			if(onSound == false)
			{
				btnsound.spriteName = "setting-play_sound-off";
				uiBtnSound.normalSprite = "setting-play_sound-off";
			}
			else
			{
				btnsound.spriteName = "setting-play_sound-on";
				uiBtnSound.normalSprite = "setting-play_sound-on";
			}
		}
	}
	
	void onTutorial(bool on){
		inTutorial = on;
		// Leaving the tutorial with the panel open closes it with only the slide clip; the
		// backdrop tweens are left as they are.
		if(!on && PanelOpen){
			PanelOpen = false;
			uiback.GetComponent<Animation>().Play(animationClose);
			return;
		}
	}

	
	public void ButtonPauseClick()
	{
		if (PanelOpen == true) 
		{
			PanelOpen= false;
			uiback.GetComponent<Animation>().Play(animationClose);
			PanelBackAlpha.Play(false);
			if(!inTutorial){
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", false);
			}
			else{
				PanelTutorialAlpha.Play(true);
			}
		}
		else 
		{
			// Pausing also pauses skills, clears board focus and returns every locked-on item to
			// ready, playing its LockOn clip backwards.
			PanelBackTweener.Play(true);
			PanelOpen = true;
			uiback.GetComponent<Animation>().Play(animationOpen);
			PanelBackAlpha.Play(true);
			if(!inTutorial){
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
				GameObject.FindGameObjectWithTag("UISkill").SendMessage("SkillPause", true);
				GameObject.FindGameObjectWithTag("GameBoard").SendMessage("destroyFocus");
				for(int i=0;i<otherItem.Length;i++){
					if(otherItem[i].state == States.LOCKON){
						// The item manager may lack a CancelItem receiver without raising an
						// error.
						GameObject.FindGameObjectWithTag("ItemManager").SendMessage("CancelItem", otherItem[i].gameObject.GetComponent<Item>().type,SendMessageOptions.DontRequireReceiver);
						otherItem[i].SendMessage("ChangeToReady");
						// A negative speed plays LockOn in reverse.
						otherItem[i].GetComponent<Animation>()["LockOn"].speed = -1;
						otherItem[i].GetComponent<Animation>().Play("LockOn");
					}
				}
			}
			else{
				PanelTutorialAlpha.Play(false);
			}
		}
	}
	
	void EndRestartAni()
	{
		PanelBackTweener.Play(false);
		if(!inTutorial){
			GameObject.FindGameObjectWithTag("UISkill").SendMessage("SkillPause", false);
		}
	}
	
	void ShowPause(){	
		uiback.GetComponent<Animation>().Play(animationOpen);
		PanelBackTweener.Play(true);
		PanelBackAlpha.Play(true);
		PanelOpen= true;
	}

	public void ButtonExitClick()
	{ 
		Analytics.instance.SendEvent("Game", "Pause_Exit", levelIndex.ToString(), GameManager.instance.timer.time / 100);
		uiback.GetComponent<Animation>().Stop();
		// onanimation is not reset anywhere in this class, so only the first exit or replay click
		// starts the animation.
		if(!onanimation)
		{
			onanimation = true;
			stageText.SetActive(false);
			brokenSunlightAni.SetActive(true);
			brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_exit");
		}
	}

	public void ButtonChallengeExit()
	{
		// clicked blocks repeat dialogs until ChallengeExitClose is called back from the dialog.
		if(!clicked)
		{
			clicked = true;
			Singleton<DialogManager>.Instance.ShowYesNoDialog("Challenge_Exit", Exit, ChallengeExitClose, null);
		}
	}

	void Exit()
	{
		Analytics.instance.SendEvent("Challenge", string.Format("Pause_Exit_{0}", levelIndex), StaticManager.challengeMap.ToString(), 0);
		// Resets challenge progress to its starting values, level 1, no stars and 120 seconds,
		// before returning to stage selection.
		StaticManager.challengeMap = 0;
		PreferencesManager.SetChallengeStar(0);
		PreferencesManager.SetChallengeLevel(1);
		PreferencesManager.SetChallengeTime(120);
		WindowData newWindow= new WindowData("StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", newWindow);
	}

	public void ChallengeExitClose()
	{
		clicked = false;
	}
	
	void SkipFunction()
	{
			// Exactly 100 coins is enough.
			if(StaticManager.coin >= 100)
			{
				// Spends 100 coins, marks this level as paid and clears the next level's score
				// both in preferences and in the cached levelscore array.
				PreferencesManager.SetCoin(StaticManager.coin-100);
				GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
				PreferencesManager.SetLevelPayment(levelIndex,true);
				PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(levelIndex + 1), 0);
				StaticManager.levelscore[levelIndex + 1] = 0;
				stageText.SetActive(false);
				brokenSunlightAni.SetActive(true);
				brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_exit");
			}
			else
			{
				Singleton<DialogManager>.Instance.ShowOkDialog("Next_button_Payment_Nomoney", null);
			}
	}
	
	public void ButtonReplayClick()
	{
		Analytics.instance.SendEvent("Game", "Pause_Retry", levelIndex.ToString(), GameManager.instance.timer.time / 100);
		uiback.GetComponent<Animation>().Stop();
		if(!onanimation)
		{
			onanimation = true;
			stageText.SetActive(false);
			brokenSunlightAni.SetActive(true);
			brokenSunlightAni.SendMessage("BrokePlay", "brokenSunlight_replay");
		}
	}
	
	public void ButtonMuteClick()
	{
		// Switches music and effects together and updates the button sprite to match.
		if(onSound == false)
		{
			onSound = true;
			btnsound.spriteName = "setting-play_sound-on";
			uiBtnSound.normalSprite = "setting-play_sound-on";
			bgmManager.SetBGM(true);
			audioManager.SetEffect(true);
		}
		else
		{
			onSound = false;
			btnsound.spriteName = "setting-play_sound-off";
			uiBtnSound.normalSprite = "setting-play_sound-off";
			bgmManager.SetBGM(false);
			audioManager.SetEffect(false);
		}
	}
}
