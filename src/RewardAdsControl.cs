/*
 * Offers a rewarded video ad for coins or sunlight and grants the reward when the ad ends.
 * SetRewardType must run first: it resets the play guard, builds an analytics case label from game
 * type and level, shows the matching reward icon, sets the amount and callback, and plays the show
 * animation. ShowVideo starts the ad at most once per setup, and AdResultCallback grants the
 * reward for any result other than Failed, then deactivates this object.
 */
using UnityEngine;

public class RewardAdsControl : MonoBehaviour
{
    public enum AdRewardType
    {
        Coin, Heart
    }

    public GameObject coinRewardObj;
    public GameObject sunRewardObj;
    public Animation showAnimation;

    private AdRewardType rewardType;
    private int rewardItemIndex;
    private int rewardItemCount;
    private System.Action adCallbackAction;
    private bool isplayed = false;
    private string adCase = string.Empty;

    public void SetRewardType(AdRewardType type,int level)
    {
			isplayed = false;
			
			
		if(StaticManager.gameType == 1){
			// For example, game type 1 at level 12 gives normal_12; any other type gives
			// challenge_12.
			adCase = "normal_" + level.ToString ();
		}
		else{
			adCase = "challenge_" + level.ToString ();
		}
		
        rewardType = type;
			if(rewardType == AdRewardType.Coin){
				Analytics.instance.SendEvent("UnityAds","Show_Coin", adCase, 0);
				coinRewardObj.SetActive (true);
				sunRewardObj.SetActive (false);
			}
			else{
				Analytics.instance.SendEvent("UnityAds","Show_Sunlight", adCase, 0);
				coinRewardObj.SetActive (false);
				sunRewardObj.SetActive (true);
			}
        switch (type)
        {
            case AdRewardType.Coin:
                // Index -1 with count 30 goes to the reward dialog for coins; sunlight uses index
                // 0 and count 1.
                rewardItemIndex = -1;//coin
                rewardItemCount = 30;
                adCallbackAction = GetCoinReward;
                break;
            case AdRewardType.Heart:
                rewardItemIndex = 0;//sunlight
                rewardItemCount = 1;
                adCallbackAction = GetSunlightReward;
                break;
            default:
                break;
        }
				showAnimation["Video Ads Active"].speed = 1;
				showAnimation.Play("Video Ads Active");
    }

    public void ShowVideo()
    {
        // Does nothing if the rewardedVideo placement is not ready or an ad has already been
        // started since the last setup.
        if(UnityEngine.Advertisements.Advertisement.IsReady("rewardedVideo") && !isplayed)
        {
						isplayed = true;
						showAnimation["Video Ads Inactive"].speed = 1;
						showAnimation.Play("Video Ads Inactive");
						
            if(rewardType == AdRewardType.Coin)
						{
							Analytics.instance.SendEvent("UnityAds","Click_Coin",adCase,0);
						}
						else{
							Analytics.instance.SendEvent("UnityAds","Click_Sunlight",adCase,0);
						}
            UnityEngine.Advertisements.ShowOptions options = new UnityEngine.Advertisements.ShowOptions();
            options.resultCallback = AdResultCallback;
            UnityEngine.Advertisements.Advertisement.Show("rewardedVideo", options);
        }
    }

    void AdResultCallback(UnityEngine.Advertisements.ShowResult result)
    {
        // A skipped ad also counts as success here, since only Failed is excluded.
        if (result != UnityEngine.Advertisements.ShowResult.Failed)
        {
            if (adCallbackAction != null)
            {
                adCallbackAction();
                // Clearing the callback prevents a second grant if a result arrives again before a
                // new setup.
                adCallbackAction = null;
            }
            Singleton<DialogManager>.Instance.ShowSkillRewardDialog("Ads Reward Des", rewardItemIndex, rewardItemCount, null);
        }
        gameObject.SetActive(false);
    }

    void GetCoinReward()
    {
			Analytics.instance.SendEvent("UnityAds","Complete_Coin",adCase,0);
        PreferencesManager.SetCoin(PreferencesManager.GetCoin() + rewardItemCount);
        UIStatus.instance.RefreshText();
    }

    void GetSunlightReward()
    {
			Analytics.instance.SendEvent("UnityAds","Complete_Sunlight",adCase,0);
        PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + rewardItemCount);
        UIStatus.instance.RefreshText();
    }
}
