/*
 * Runs a settings screen: at Start it copies the stored sound and language choices onto sprite
 * buttons, then each button handler changes that state and tells other scene objects to refresh. A
 * single onSound flag stands for both music and effects, and languageIndex steps round the langs
 * array. The Facebook icon is redrawn from FacebookManager.isLogin after login or logout. The
 * reset and restore flows each ask through a yes/no dialog first, and both send ColliderPosition
 * true to the Fade object while work runs and false when a delayed Invoke fires.
 */
using System;
using UnityEngine;
using Facebook.Unity;

public class SettingPanel : MonoBehaviour
{
	private AudioManager audioManager;
	private BGMManager bgmManager;
	/// <summary>
	/// True at Start when either background music or sound effects is on; after that it is toggled
	/// as one switch for both.
	/// </summary>
	private bool onSound;
	public UIButton uiBtnSound;
	public UISprite btnsound;
	
	private int languageIndex;
	public String[] langs;	
	private MyLocalization localization;
	public UIButton uiBtnLanguage;
	public UISprite btnlanguage;
	public GameObject title;

	private String language;

	private string mailAddress;
	private string mailSubject;
	private string mailBody;

	private bool isloading = false;

	public UISprite facebookicon;
	public UIButton facebookBtn;
	public GameObject facebookLogin;

	void Start ()
	{
		var bgm = PreferencesManager.GetBackgroundMusic();
		var sound = PreferencesManager.GetSoundEffect();
		onSound = bgm || sound;
		audioManager = GameObject.FindGameObjectWithTag ("AudioManager").GetComponent<AudioManager> ();
		bgmManager = GameObject.FindGameObjectWithTag ("BGMManager").GetComponent<BGMManager> ();
		if (onSound) {
			btnsound.spriteName = "setting-play_sound-on";
			uiBtnSound.normalSprite = "setting-play_sound-on";
		} else {
			btnsound.spriteName = "setting-play_sound-off";
			uiBtnSound.normalSprite = "setting-play_sound-off";
		}
		localization = Singleton<MyLocalization>.Instance;
		language = localization.GetLanguage ();
		// Leaves languageIndex at 0 when the current language is not in langs or langs is null, so the
		// first press then moves to index 1.
		for (int i = 0; langs != null &&i < langs.Length; i++) {
			string lang = langs [i];
			if (lang.Equals (language)) {
				languageIndex = i;
			}
		}

		// Only English and Korean get a sprite here, so any other current language leaves the
		// button sprites as they were set on the objects.
		if (language == "English") {
			btnlanguage.spriteName = "lang_en";
			uiBtnLanguage.normalSprite = "lang_en";
		} else if (language == "Korean") {
			btnlanguage.spriteName = "lang_ko";
			uiBtnLanguage.normalSprite = "lang_ko";
		}

		SetFbButton2 ();
	}

	public void ButtonLanguageClick ()
	{
		// Wraps back to the start: with two entries in langs and index 1, (1 + 1) % 2 gives 0.
		languageIndex = (languageIndex + 1) % langs.Length;
		Localization.language = langs [languageIndex];
		localization.ChangeLanguage (langs [languageIndex]);
		switch (langs [languageIndex]) {
		case "English":
			btnlanguage.spriteName = "lang_en";
			uiBtnLanguage.normalSprite = "lang_en";
			break;
		case "Spanish":
			btnlanguage.spriteName = "lang_es";
			uiBtnLanguage.normalSprite = "lang_es";
			break;
		case "Russian":
			btnlanguage.spriteName = "lang_ru";
			uiBtnLanguage.normalSprite = "lang_ru";
			break;
		case "Korean":
			btnlanguage.spriteName = "lang_ko";
			uiBtnLanguage.normalSprite = "lang_ko";
			break;
		// Language names other than these four leave the button sprite unchanged.
		default:
			break;
		}

		// These messages need objects tagged HeartManager and StageSelection in the scene, because
		// FindGameObjectWithTag returns null when none is found.
		title.SendMessage ("RefreshTexture");
		GameObject.FindGameObjectWithTag ("HeartManager").SendMessage ("RefreshText");
		GameObject.FindGameObjectWithTag ("StageSelection").SendMessage ("ChangeLanguage");
	}

	public void ButtonBGMClick ()
	{
		// Flips onSound and pushes the same value to both the music manager and the effect
		// manager, so this button can't switch them separately.
		if (!onSound) {
			onSound = true;
			btnsound.spriteName = "setting-play_sound-on";
			uiBtnSound.normalSprite = "setting-play_sound-on";
			bgmManager.SetBGM (true);
			audioManager.SetEffect (true);
		} else {
			onSound = false;
			btnsound.spriteName = "setting-play_sound-off";
			uiBtnSound.normalSprite = "setting-play_sound-off";
			bgmManager.SetBGM (false);
			audioManager.SetEffect (false);
		}
	}

	public void ButtonMailClick ()
	{
		// Address and subject come from localization entries, and the body is left empty.
		mailAddress = localization.Get ("Mail_Address").text;
		mailSubject = localization.Get ("Mail_Title").text;
		mailBody = string.Empty;
		
		SendEmail();
	}

	public void SendEmail()
	{
		string email = mailAddress;
		string subject = MyEscapeURL(mailSubject);
		string body = MyEscapeURL(mailBody);
		
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
	}
	
	private string MyEscapeURL (string url)
	{
		return WWW.EscapeURL(url).Replace("+","%20");
	}

	public void ButtonInitializeClick ()
	{
		// The reset runs only if the player confirms, because Initialize is passed as the yes
		// callback.
		Singleton<DialogManager>.Instance.ShowYesNoDialog ("Initialize_confirm", Initialize, null, null);
	}

	private void Initialize ()
	{
		// isloading blocks a second reset until InitializeComplete clears it one second later.
		if (!isloading) {
			Singleton<DialogManager>.Instance.ShowProgress(false, 6f);
			isloading = true;
			GameObject.FindGameObjectWithTag ("Fade").SendMessage ("ColliderPosition", true);
			PreferencesManager.SetCoin (0);
			
			PreferencesManager.SetSunlight (StaticManager.maxsunlight);
			PreferencesManager.SetSunlightState ("Chlory_1", false);
			
			PreferencesManager.SetLastPlayLevel (1);
			PreferencesManager.SetLastPlayTime ();
			
			// Every level from 1 to maxlevel inclusive gets score -1, the value StageFailedPanel
			// checks against before it allows Next. Level 1 is set back to 0 just after the loop,
			// so it is the only level that differs from -1.
			for (int i = 1; i <= StaticManager.maxlevel; i++) {
				PreferencesManager.SetLevelScore (LevelData.GetLevelSigniture (i), -1);
				PreferencesManager.SetBestTime (LevelData.GetLevelSigniture (i), 0);
				PreferencesManager.SetSkillConfirm ("Chlory_" + i, false);
				PreferencesManager.SetLevelPayment (i, false);
				PreferencesManager.SetFacebookReward (i, false);
				PreferencesManager.SetItemReward (i, false);
				PreferencesManager.SetMissionSuccess (i, false);
			}
			PreferencesManager.SetLevelScore (LevelData.GetLevelSigniture (1), 0);
			
			PreferencesManager.SetItem (1, 0);
			PreferencesManager.SetItem (2, 0);
			PreferencesManager.SetItem (3, 0);
			PreferencesManager.SetItem (4, 0);
			
			// Stores an invite time that is already one day before now.
			PreferencesManager.SetInviteTime (DateTime.Now - TimeSpan.FromDays (1));
			PreferencesManager.SetInviteReward (0);
			
			PreferencesManager.SetChallengeLevel (1);
			PreferencesManager.SetChallengeTime (120);
			PreferencesManager.SetChallengeStar (0);
			PreferencesManager.SetChallengeConfirm (false);
			PreferencesManager.SetChallengeBestScore (1, 0);

			// Clears the rock flag and the payment-popup flag for indices 1 through 7.
			for (int i = 1; i < 8; i++) {
				PreferencesManager.SetRock (i, false);
				PreferencesManager.SetPaymentPopupConfirm (i, false);
			}
			
			// Once the stored values are rewritten, the static manager is restarted and the stage
			// selection, challenge button and heart objects are sent messages to refresh.
			StaticManager.StartStaticManager ();
			GameObject.FindGameObjectWithTag ("StageSelection").SendMessage ("Start");
			GameObject.FindGameObjectWithTag ("ChallengeBtn").SendMessage ("ButtonSet");
			GameObject.FindGameObjectWithTag ("HeartManager").SendMessage ("Initialize");

			Invoke ("InitializeComplete", 1f);    
		}
	}
	
	void InitializeComplete ()
	{
		Singleton<DialogManager>.Instance.CloseProgress();
		isloading = false;
		GameObject.FindGameObjectWithTag ("Fade").SendMessage ("ColliderPosition", false);
		// Pressing OK reloads the StageSelection scene.
		Singleton<DialogManager>.Instance.ShowOkDialog ("Initialize_complete", () => Application.LoadLevel("StageSelection"));
	}

	public void ButtonRestoreClick ()
	{
		Singleton<DialogManager>.Instance.ShowYesNoDialog("Restore_confirm", CheckRestore, null, null);
	}

	public void CheckRestore ()
	{
		GameObject.FindGameObjectWithTag ("Fade").SendMessage ("ColliderPosition", true);
		// Starts the restore and schedules CancelRestore five seconds later, whatever the result.
		BuyingManager.instance.Restore ();

		Invoke ("CancelRestore", 5f);
	}

	public void CancelRestore ()
	{
		GameObject.FindGameObjectWithTag ("Fade").SendMessage ("ColliderPosition", false);
		// Shows the failure dialog only if StaticManager.restoring is still set when the timer
		// fires, and then clears that flag.
		if (StaticManager.restoring) {
			Singleton<DialogManager>.Instance.ShowOkDialog("restore_fail", null);
			StaticManager.restoring = false;
		}
	}

	public void ButtonFacebookClick ()
	{
		// Login refreshes the icon in its callback, while logout refreshes it through SetFbButton
		// after a 0.7 second delay.
		if (!Singleton<FacebookManager>.Instance.isLogin) {
			Singleton<FacebookManager>.Instance.Login (() => {
				SetFbButton2 ();
			});
		} else {
			Singleton<FacebookManager>.Instance.Logout ();
			SetFbButton ();
		}
	}

	private void SetFbButton ()
	{
		Invoke ("SetFbButton2", 0.7f);
	}
	
	private void SetFbButton2 ()
	{
		if (Singleton<FacebookManager>.Instance.isLogin) {
			facebookicon.spriteName = "facebook";
			facebookBtn.normalSprite = "facebook";
		} else {
			facebookicon.spriteName = "facebook_off";
			facebookBtn.normalSprite = "facebook_off";
		}
	}
}
