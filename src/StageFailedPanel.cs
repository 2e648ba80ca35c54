/*
 * Runs the stage-failed window. On enable it takes the level index from the WindowData popped off
 * WindowManager, counts the failure and picks what the ad button and the coin object show. Replay,
 * Exit and Next disable all three buttons before leaving. Next either loads the following level
 * or, when that level still has score -1, offers to skip it for 100 coins. Paying writes the
 * unlock both to preferences and to StaticManager.levelscore before moving on.
 */
using UnityEngine;

public class StageFailedPanel : MonoBehaviour
{

	public UISprite btncolor;
	public AudioClip soundAppear;
	public AudioClip soundBreak;
	public GameObject coin;
	private WindowData data;
	public UIButton btnExit;
	public UIButton btnReplay;
	public UIButton btnNext;
	public UIButton btnFacebook;
	public RewardAdsControl adButton;

	private int levelIndex;

	private GameManager gm;

	void OnEnable ()
	{
		AudioManager.instance.PlayEffect (soundAppear);
		gm = GameManager.instance;
		data = Singleton<WindowManager>.Instance.Pop ();
		levelIndex = (int)data.GetValue ("iLevelIndex");
		StaticManager.failedcount [levelIndex]++;
		// The coin object shows only when the next level's score is still -1. For index 105 the ||
		// stops before levelscore[levelIndex + 1] is read.
		if (levelIndex == 105 || StaticManager.levelscore [levelIndex + 1] != -1) {
			coin.SetActive (false);
		} else {
			coin.SetActive (true);
		}
		AdManager.normalAdCount++;

		// With sunlight at 1 or less, a rand up to 0.5 offers a heart. Otherwise a rand of 0.7 or
		// more offers coins, and values in between leave the reward type unchanged: with sunlight
		// 1 and rand 0.6, neither call runs.
		var rand = UnityEngine.Random.Range (0f, 1f);
		if (PreferencesManager.GetSunlight() <= 1 && rand <= 0.5f) {
			adButton.SetRewardType(RewardAdsControl.AdRewardType.Heart, levelIndex);
		} else if (rand >= 0.7f) {
			adButton.SetRewardType(RewardAdsControl.AdRewardType.Coin, levelIndex);
		}
	}

	private void SoundBroke ()
	{
		if (soundBreak != null) {
			AudioManager.instance.PlayEffect (soundBreak);
		}
	}

	public void ButtonReplayClick ()
	{
		Analytics.instance.SendEvent("Game", "Fail_Retry", levelIndex.ToString(), gm.timer.time / 100);
		
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false;
		
		// With no sunlight left the player goes to stage selection; otherwise the next WindowData
		// on the stack is popped and loaded.
		if (StaticManager.sunlight == 0) {
			GameObject.FindGameObjectWithTag ("WindowManager").SendMessage ("RemoveBehind", "StageSelection");
			WindowData selectionWindow = new WindowData ("StageSelection");
			GameObject.FindGameObjectWithTag ("WindowManager").SendMessage ("LoadLevel", selectionWindow);
			GameObject.FindGameObjectWithTag ("WindowManager").SendMessage ("Push", selectionWindow);
		} else {
			Singleton<WindowManager>.Instance.LoadLevel (Singleton<WindowManager>.Instance.Pop ());
			return;
		}
	}

	public void ButtonExitClick ()
	{
		Analytics.instance.SendEvent("Game", "Faile_Exit", levelIndex.ToString(), gm.timer.time / 100);
		
		btnExit.isEnabled = false;
		btnReplay.isEnabled = false;
		btnNext.isEnabled = false; 
		
		gotoStageSelection (levelIndex);
	}

	public void ButtonNextClick ()
	{
		if (StaticManager.levelscore [levelIndex + 1] != -1) {
			btnExit.isEnabled = false;
			btnReplay.isEnabled = false;
			btnNext.isEnabled = false; 
			
			if (StaticManager.sunlight == 0) {
				gotoStageSelection (levelIndex);
				return;
			} else {
				data.level = "Temp_Loading";
				int chapter;
				int level = levelIndex + 1;
				
				// Chapters hold 15 levels: level 30 gives 30 / 15 = 2, and level 31 gives 31 / 15
				// + 1 = 3.
				if (level % 15 == 0) {
					chapter = level / 15;
				} else {
					chapter = level / 15 + 1;
				}
				
				string sMapPath = "Maps/Chlory/c" + chapter + "_" + level;
				data.Add ("sMapPath", sMapPath);
				data.Add ("iLevelIndex", level);
				Singleton<WindowManager>.Instance.LoadLevel (data);
			}
		} else {
			Analytics.instance.SendEvent("Shop", "Skip Try", levelIndex.ToString());
			
			// The skip costs 100 coins, and without enough coins the OK button opens the shop
			// popup instead.
			if (StaticManager.coin >= 100) {
				Singleton<DialogManager>.Instance.ShowYesNoDialog ("Next_button_Payment", Payment, PayCancel, null);
			} else {
				Singleton<DialogManager>.Instance.ShowOkDialog ("Next_button_Payment_Nomoney", ShowShopPopup);
			}
		}
	}

	private void ShowShopPopup ()
	{
		Singleton<DialogManager>.Instance.ShowShopPopup ();
	}

	private void PayCancel ()
	{
		Analytics.instance.SendEvent ("Shop", "Skip Cancel", levelIndex.ToString ());
	}

	private void Payment ()
	{
		Analytics.instance.SendEvent ("Shop", "Skip Buy", levelIndex.ToString ());
		
		PreferencesManager.SetLevelPayment (levelIndex, true);
		PreferencesManager.SetCoin (StaticManager.coin-100);
		
		GameObject.FindGameObjectWithTag ("HeartManager").SendMessage ("GetStarsCoins");
		
		// A levelIndex that is a multiple of 15 returns to stage selection and uploads achievement
		// levelIndex / 15, so 30 uploads 2, and no next level is unlocked on this path.
		if (levelIndex % 15 == 0) {
			gotoStageSelection (levelIndex);
			Singleton<LeaderBoard>.Instance.UploadAchievement (levelIndex / 15);
		} else {
			PreferencesManager.SetLevelScore (LevelData.GetLevelSigniture (levelIndex + 1), 0);
			// Updates the cached score as well, so the next-level check in this panel sees the
			// level as unlocked at once.
			StaticManager.levelscore [levelIndex + 1] = 0;
			
			if (StaticManager.sunlight == 0 || levelIndex == 2) {
				gotoStageSelection (levelIndex);
				return;
			} else {
				data.level = "Temp_Loading";
				// For levelIndex 14 this builds c1_15, which agrees with the 15-level chapter
				// split used above.
				string sMapPath = "Maps/Chlory/c" + ((levelIndex / 15) + 1) + "_" + (levelIndex + 1);
				
				data.Add ("sMapPath", sMapPath);
				data.Add ("iLevelIndex", levelIndex + 1);
				
				GameObject.FindGameObjectWithTag ("WindowManager").SendMessage ("LoadLevel", data);
			}
		}
	}
	
	private void gotoStageSelection (int level)
	{
		Singleton<WindowManager>.Instance.RemoveBehind ("StageSelection");
		Singleton<WindowManager>.Instance.LoadLevel ("StageSelection");
	}
	
}
