/*
 * Runs the success screen shown between challenge levels. OnEnable resets the display and keeps
 * the level and map for analytics. SetClearData then scores the three missions and hands off to
 * ShowContents, which updates the shared StaticManager run totals and starts the ShowStar
 * coroutine. canBtnClick holds back Next and Exit until the reveal is done, and a click that comes
 * earlier calls FastForward instead.
 */
using UnityEngine;
using System.Collections;

public class ChallengeClear : MonoBehaviour 
{
	//별, 몇초 남았는지, 스테이지 
	public GameObject[] stars;
	public NewIntAnimation medalLabel;
	public NewIntAnimation timeLabel;
	public UILabel LevelLabel;
	public UILabel mission1Label;
	public UISprite mission1check;	
	public UILabel mission2Label;
	public UISprite mission2check;	
	public UILabel mission3Label;
	public UISprite mission3check;	
	public string missionSuccessSprite;
	public string missionFailSprite;

	public GameObject panel;
	public ParticleSystem bubble;
	MyLocalization local;
	public AudioClip soundstar12;
	public AudioClip soundstar3;
	public RewardAdsControl adButton;
	/// <summary>
	/// Becomes true once the reveal ends or is skipped; until then Next and Exit only fast-forward.
	/// </summary>
	private bool canBtnClick;
	private float rewardTime;
	private int starscore;
	private int clearMap, clearLevel;

	private int shownStars;
	void OnEnable()
	{
		local = Singleton<MyLocalization>.Instance;
		for(int i = 0; i < 3; i++)
		{
			stars[i].SetActive(false);
		}

		// Level and map are copied before challengeMap is zeroed, so the success and exit
		// analytics events can still report them.
		clearLevel = StaticManager.challengeLevel;
		clearMap = StaticManager.challengeMap;
		Analytics.instance.SendEvent("Challenge", "Success_" + clearLevel, clearMap.ToString(), 0);
		StaticManager.challengeMap = 0;
		medalLabel.label.text = "0";
		timeLabel.label.text = "0";
		rewardTime = 0;
		starscore = 0; shownStars = 0; canBtnClick = false;
		AdManager.challengeAdCount++;
	}

	/// <summary>
	/// Expects objs in a fixed order: time, two seed totals, level, then three mission ids. Each
	/// entry is cast directly, so a wrong type or a short array throws.
	/// </summary>
	public void SetClearData(object[] objs)
	{
		int time = (int)objs[0];
		int totalChlorySeed = (int)objs[1];
		int totalSeed = (int)objs[2];
		int level = (int)objs[3];
		string mission1 = (string)objs[4];
		string mission2 = (string)objs[5];
		string mission3 = (string)objs[6];
		
		mission1Label.text = local.Get("missiontext_"+ mission1).text;
		mission2Label.text = local.Get("missiontext_"+ mission2).text;
		mission3Label.text = local.Get("missiontext_"+ mission3).text;
		
		// Each confirmed mission adds one star, so starscore ends between 0 and 3. It is reset
		// only in OnEnable, not here.
		if(Mission.MissionConfirm(mission1))
		{
			mission1check.spriteName = missionSuccessSprite;
			starscore = starscore + 1;
		}
		else
		{
			mission1check.spriteName = missionFailSprite;
		}
		if(Mission.MissionConfirm(mission2))
		{
			mission2check.spriteName = missionSuccessSprite;
			starscore = starscore + 1;
		}
		else
		{
			mission2check.spriteName = missionFailSprite;
		}
		if(Mission.MissionConfirm(mission3))
		{
			mission3check.spriteName = missionSuccessSprite;
			starscore = starscore + 1;
		}
		else
		{
			mission3check.spriteName = missionFailSprite;
		}
		
		Singleton<AdManager>.Instance.CallAdvertiseAtGameEnd("challenge success", level);

		ShowContents(time, starscore, totalChlorySeed, totalSeed, level);
	}

	/// <summary>
	/// These times are measured from the start of the coroutine, so ShowStar waits 1.4, 0.7 and 0.7
	/// seconds.
	/// </summary>
	private float star1time = 1.4f;
	private float star2time = 2.1f;
	private float star3time = 2.8f;
	private void ShowContents(int time, int starCount, int totalChlorySeed, int totalSeed, int level)
	{
		bubble.Play();
		StaticManager.failedcount[level] = 0;
		panel.GetComponent<Animation>()["stageSuccess_Challenge"].speed = 1;
		panel.GetComponent<Animation>().Play("stageSuccess_Challenge");
		LevelLabel.text = level.ToString();
		StartCoroutine("ShowStar", starCount);
		// time is divided by 100 with integer division before it is subtracted, e.g. 2550 removes
		// 25 and 99 removes nothing.
		StaticManager.challengeTime -= time/100;
		StaticManager.challengeStar += starCount;
		// Advancing the level here is what makes ButtonNextClick load the following stage and
		// makes Exit save the next level.
		StaticManager.challengeLevel += 1;
		rewardTime = StaticManager.challengeTime;
		
		// Only even levels switch the ad button to a coin reward, e.g. level 4 does, while at
		// level 5 the button is left unchanged here.
		if(level % 2 == 0)
		{
			adButton.SetRewardType(RewardAdsControl.AdRewardType.Coin, level);
		}
	}

	IEnumerator ShowStar(int score)
	{

		yield return new WaitForSeconds(star1time);

		// When the score falls short of a star, the buttons are enabled at that step instead of
		// waiting for the count-up.
		if(score >= 1)
		{
			stars[0].SetActive(true);
			stars[0].transform.FindChild("medal 1").GetComponent<Animation>()["medal"].speed = 1;
			stars[0].transform.FindChild("medal 1").GetComponent<Animation>().Play("medal");
			AudioManager.instance.PlayEffect(soundstar12);
			// shownStars records how many were already shown so FastForward only plays the rest.
			shownStars = 1;
		}
		else
		{
			canBtnClick = true;
		}

		yield return new WaitForSeconds(star2time-star1time);

		if(score >= 2)
		{
			stars[1].SetActive(true);
			stars[1].transform.FindChild("medal 2").GetComponent<Animation>()["medal"].speed = 1;
			stars[1].transform.FindChild("medal 2").GetComponent<Animation>().Play("medal");
			AudioManager.instance.PlayEffect(soundstar12);
			shownStars = 2;
		}
		else
		{
			canBtnClick = true;
		}

		yield return new WaitForSeconds(star3time-star2time);

		if(score >= 3)
		{
			stars[2].SetActive(true);
			stars[2].transform.FindChild("medal 3").GetComponent<Animation>()["medal"].speed = 1;
			stars[2].transform.FindChild("medal 3").GetComponent<Animation>().Play("medal");
			AudioManager.instance.PlayEffect(soundstar3);
			shownStars = 3;
		}
		else
		{
			canBtnClick = true;
		}

		// The count-up starts only after the third step, about 2.8 seconds in, and the buttons
		// unlock one second after that.
		CountTime();

		yield return new WaitForSeconds(1f);

		canBtnClick = true;
	}

	void CountTime()
	{
		// Both labels count toward totals that ShowContents has already updated, so the star total
		// includes this level's stars.
		medalLabel.Play(StaticManager.challengeStar);
		timeLabel.Play((int)rewardTime);
	}

	void FastForward()
	{
		canBtnClick = true;

		// The coroutine is stopped by the same name it was started with. Medals already shown are
		// skipped through shownStars, and the ones shown here play without their sound.
		StopCoroutine("ShowStar");
		if(starscore >= 1 && shownStars < 1)
		{
			stars[0].SetActive(true);
			stars[0].transform.FindChild("medal 1").GetComponent<Animation>()["medal"].speed = 1;
			stars[0].transform.FindChild("medal 1").GetComponent<Animation>().Play("medal");
		}
		if(starscore >= 2 && shownStars < 2)
		{
			stars[1].SetActive(true);
			stars[1].transform.FindChild("medal 2").GetComponent<Animation>()["medal"].speed = 1;
			stars[1].transform.FindChild("medal 2").GetComponent<Animation>().Play("medal");
		}
		if(starscore >= 3 && shownStars < 3)
		{
			stars[2].SetActive(true);
			stars[2].transform.FindChild("medal 3").GetComponent<Animation>()["medal"].speed = 1;
			stars[2].transform.FindChild("medal 3").GetComponent<Animation>().Play("medal");
		}
		
		medalLabel.Play(StaticManager.challengeStar);
		timeLabel.Play((int)rewardTime);
		medalLabel.Stop();
		timeLabel.Stop();
		// In this class GetStarsCoins is sent only from FastForward, that is, when a button is
		// clicked before the reveal finishes.
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
	}

	public void ButtonNextClick()
	{
		if(canBtnClick)
		{
			WindowData data = new WindowData("Temp_Loading");
			// challengeLevel was already advanced in ShowContents, so this loads the next
			// challenge stage and uses the same number for the map path and the level index.
			int mapAndStage = StaticManager.challengeLevel;
			string path = ChallengeMaploader.GetChallengeMapPath(mapAndStage);
			data.Add("sMapPath", path);
			data.Add("iLevelIndex", mapAndStage);
			Singleton<WindowManager>.Instance.LoadLevel(data);
		}
		else
		{
			FastForward();
		}
	}

	private void Exit()
	{
		Analytics.instance.SendEvent("Challenge", "Success_Exit_" + clearLevel, clearMap.ToString(), 0);
		// Time, level and star are saved so the run's state persists after leaving for stage
		// selection.
		PreferencesManager.SetChallengeTime(StaticManager.challengeTime);
		PreferencesManager.SetChallengeLevel(StaticManager.challengeLevel);
		PreferencesManager.SetChallengeStar(StaticManager.challengeStar);
		Singleton<WindowManager>.Instance.RemoveBehind("StageSelection");
		Singleton<WindowManager>.Instance.LoadLevel("StageSelection");
	}

	public void ButtonExitClick()
	{
		if(canBtnClick)
		{
			// Exit runs only through the dialog's OK callback.
			Singleton<DialogManager>.Instance.ShowOkDialog("Challenge_Save", Exit);
		}
		else
		{
			FastForward();
		}
	}
}
