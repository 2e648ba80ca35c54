/*
 * Offers a timed retry after a challenge attempt fails. If retries remain, a countdown from 5 runs
 * as timer sprites, and a replay spends one sunlight and reloads the popped window. When the count
 * reaches zero, or no sunlight is left, Fail plays the disappear animation and End calls ShowFail
 * a second later.
 */
using UnityEngine;
using System.Collections;

public class ChallengeGameEnd : MonoBehaviour {
	public UISprite timer;

	public Animator ani;

	private int _count = 3;
	private int count
	{
		get
		{
			return _count;
		}
		set
		{
			_count = value;
			// The sprite name follows the count, e.g. 5 gives font3_05.
			timer.spriteName = "font3_0" + value;
		}
	}

	private bool closing = false;

	void Start () {
		if(StaticManager.challengefail < StaticManager.challengefailmax)
		{
			count = 5;
			StartCoroutine("TimerText");

			ani.SetBool("disappear", false);
		}
		else
		{
			End();
		}
	}

	void End()
	{
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowFail");
		gameObject.SetActive(false);
	}

	IEnumerator TimerText()
	{
		while(count > 0)
		{
			yield return new WaitForSeconds(1f);
			// The recheck is needed because FastForward may bring the count to zero during the
			// wait.
			if(count > 0) count --;
		}
		Fail();
	}

	public void FastForward()
	{
		if(count > 0) count--;
	}

	public void ButtonReplayClick() {
		// closing blocks retrying once Fail has started the closing animation.
		if(!closing)
		{
			StopCoroutine("TimerText");
			if(StaticManager.sunlight >= 1)
			{
				PreferencesManager.SetSunlight(StaticManager.sunlight - 1);
				StaticManager.challengefail ++;

				WindowManager wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
				wm.SendMessage("LoadLevel", wm.Pop());
			}
			else
			{
				Singleton<DialogManager>.Instance.ShowOkDialog("no_more_sunlights_title", Fail);
			}
		}
	}

	void Fail()
	{
		closing = true;

		ani.SetBool("disappear", true);
		
		Invoke("End", 1f);
	}
}
