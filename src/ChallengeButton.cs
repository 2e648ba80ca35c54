/*
 * Refreshes the challenge entry button each time it is enabled. It picks the title sprite for the
 * current language, shows the open or locked visuals from the saved confirm flag and the
 * in-progress or default visuals from the level, then writes the current level and star count
 * taken from StaticManager.
 */
using UnityEngine;

public class ChallengeButton : MonoBehaviour {
	public UILabel challengeLevel;
	public UILabel challengeStar;
	public UISprite activeTitle;
	public UISprite inactiveTitle;

	public GameObject activeGo;
	public GameObject inactiveGo;
	public GameObject progressGo;
	public GameObject defaultGo;

	void OnEnable()
	{
		ButtonSet();
	}

	public void ButtonSet()
	{
		bool challengeOpen = PreferencesManager.GetChallengeConfirm();
		// A run counts as in progress once the level has moved past 1, so level 1 shows the
		// default visuals and level 3 shows the progress ones.
		bool runInProgress = !(StaticManager.challengeLevel == 1);
		if(PreferencesManager.GetLanguage() == "Russian"){
			activeTitle.spriteName =  "challenge_text_rus";
			inactiveTitle.spriteName = "challenge_text_rus";
			
		}
		else if(PreferencesManager.GetLanguage() == "Spanish"){
			activeTitle.spriteName =  "challenge_text_sp";
			inactiveTitle.spriteName = "challenge_text_sp";
		}
		else{
			activeTitle.spriteName =  "challenge_text_eng";
			inactiveTitle.spriteName = "challenge_text_eng";
		}

		activeGo.SetActive(challengeOpen);
		inactiveGo.SetActive(!challengeOpen);
		progressGo.SetActive(runInProgress);
		defaultGo.SetActive(!runInProgress);
		challengeLevel.text = (StaticManager.challengeLevel).ToString();
		challengeStar.text = StaticManager.challengeStar.ToString();
	}
}
