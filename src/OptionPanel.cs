/*
 * Opens and closes an options panel through two animation clips, refreshes cached challenge values
 * from preferences on enable, and routes invite requests by login state. buttonCover is shown
 * whenever an open or close clip starts and hidden again in EndAni.
 */
using UnityEngine;
using System.Security;
using System.Security.Cryptography;

public class OptionPanel : MonoBehaviour 
{
private bool PanelOpen= false;

public GameObject buttonCover;
	
	
	// Use this for initialization
	void OnEnable () 
	{
		StaticManager.challengeLevel = PreferencesManager.GetChallengeLevel();
		StaticManager.challengeTime = PreferencesManager.GetChallengeTime();
		StaticManager.challengeStar = PreferencesManager.GetChallengeStar();
		buttonCover.SetActive(false);
	}
	
	void OnApplicationPause(bool pause){
	}
	
	void ButtonOptionClick(bool on)
	{
		// Acts only when the request differs from the current state, so repeated calls with the
		// same value do nothing.
		if(on == false && PanelOpen == true)
		{
			PanelOpen = false;
			gameObject.GetComponent<Animation>().Play("backPanelAnimationClose");
			buttonCover.SetActive(true);
		}
		else if(on == true && PanelOpen == false)
		{
			PanelOpen = true;
			gameObject.GetComponent<Animation>().Play("backPanelAnimation");
			buttonCover.SetActive(true);
		}
	}
	
	/// <summary>
	/// Toggles whatever the current state, unlike ButtonOptionClick.
	/// </summary>
	public void ButtonOptionClickm()
	{
		if(PanelOpen == true)
		{
			PanelOpen = false;
			gameObject.GetComponent<Animation>().Play("backPanelAnimationClose");
			buttonCover.SetActive(true);
		}
		else 
		{
			
			PanelOpen = true;
			gameObject.GetComponent<Animation>().Play("backPanelAnimation");
			buttonCover.SetActive(true);
		}
	}
	
	void EndAni()
	{
		buttonCover.SetActive(false);
		// The panel animation is stopped only while the UI tutorial flag in preferences is false.
		if(PreferencesManager.GetUITutorial() == false)	
		{
			gameObject.GetComponent<Animation>().Stop();	
		}
	}
	
	public void InviteClick()
	{
		// Without a login, a login popup is shown instead of sending the invite.
		if(Singleton<FacebookManager>.Instance.isLogin == true)
		{
			Singleton<FacebookManager>.Instance.InviteRequest();
		}
		else
		{
			Singleton<DialogManager>.Instance.LoginPopup();
		}
	}

    void CheckNetwork()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ErrorMessage();
        }
    }
    void ErrorMessage()
    {
        Singleton<DialogManager>.Instance.ShowOkDialog("Network_Connect_Fail", null);
    }
}
