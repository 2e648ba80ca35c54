/*
 * Runs a challenge's time-up popup. While extensions remain, it counts down from five, one step
 * per second, and offers to buy more time. At zero, or when no extension is left, the game manager
 * is told to show failure. A purchase takes coins, subtracts from the game timer, counts the
 * extension, restarts the game and hides the popup.
 */
using UnityEngine;
using System.Collections;

public class ChallengeTimeup : MonoBehaviour {

    public UISprite timer;    
    private Timer gameTime;
    public Animator ani;

	private bool closing;
    
	void OnEnable ()
    {
        // challengetimeup counts purchased extensions; once it reaches the maximum, the popup ends
        // at once.
        if (StaticManager.challengetimeup < StaticManager.challengetimeupmax)
        {
            count = 5;
            StartCoroutine("TimerText");
            gameTime = GameObject.FindGameObjectWithTag("GameManager").GetComponent<ChallengeManager>().timer;
            ani.SetBool("disappear", false);
        }
        else
        {
			End();
        }        
    }

    IEnumerator TimerText()
    {
        while (count > 0)
        {
            // The count is checked after each second, so each FastForward call cuts the wait by
            // one step.
            yield return new WaitForSeconds(1f);
            count--;
        }
        Fail();
    }

	public void FastForward() {
		count--;		
	}
		
	public void ButtonReplay30Click () {
		if(!closing) {
			// The countdown stops on every press, including when coins fall short and the shop
			// dialog is shown.
			StopCoroutine("TimerText");
			if (StaticManager.coin >= 100)
			{
                PreferencesManager.SetCoin(StaticManager.coin - 100);
                PreferencesManager.SetChallengeTimeExtension(true);
				// 100 coins take 3000 off timer.time; the 60 button takes 6000 for 250 coins.
				gameTime.time -= 3000;
                StaticManager.challengetimeup++;
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("Restart");
				GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
				gameObject.SetActive(false);
				Analytics.instance.SendEvent("Shop", "Extend Time", "30", 0);
			}
			else
			{
                Singleton<DialogManager>.Instance.ShowOkDialog("Challenge_Nomoney_TimeUp", ShowShopPopup);
            }
		}
	}
	
	public void ButtonReplay60Click () {
		if(!closing) {
			StopCoroutine("TimerText");
			if (StaticManager.coin >= 250)
            {
                PreferencesManager.SetCoin(StaticManager.coin - 250);
                PreferencesManager.SetChallengeTimeExtension(true);
				gameTime.time -= 6000;
                StaticManager.challengetimeup++;
				GameObject.FindGameObjectWithTag("GameManager").SendMessage("Restart");
				GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
				gameObject.SetActive(false);
				Analytics.instance.SendEvent("Shop", "Extend Time", "60", 0);
			}
			else
			{
                Singleton<DialogManager>.Instance.ShowOkDialog("Need More Coins to Proceed", ShowShopPopup);
            }
		}
	}

    private void ShowShopPopup()
    {
        Singleton<DialogManager>.Instance.ShowShopPopup();
    }
	
	void Restart () {
        StartCoroutine("TimerText");
	}
	
	/// <summary>
	/// closing blocks purchases during the 1 s fade before End.
	/// </summary>
	void Fail() {
		closing = true;
        ani.SetBool("disappear", true);
		Invoke("End", 1f);
	}
	
	void End() {														
        GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowFail");   
        gameObject.SetActive(false);
	}

    private int _count = 3;

    private int count
    {
        get { return _count; }
        set 
        {
            _count = value;
            // Each change renames the digit sprite; for example, 5 gives "font3_05".
            timer.spriteName = "font3_0" + value;
        }
    }
}
