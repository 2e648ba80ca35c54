/*
 * Runs the failure animation: OnEnable pops WindowData for the level index and increments
 * AdManager.normalAdCount, then animation events play the sound, count the failure, and load stage
 * selection or replay.
 */
using UnityEngine;

public class BrokeSunlightAni : MonoBehaviour {

	public AudioClip soundBreak;

	private WindowData data;
	private int levelIndex;

	void OnEnable()
	{
		data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
		levelIndex = (int)data.GetValue("iLevelIndex");
		AdManager.normalAdCount++;
	}

	void BrokePlay(string ani)
	{
		this.GetComponent<Animation>().Play(ani);
	}

	void EndExitAni()
	{
		WindowData data = new WindowData("StageSelection");
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel",data);
		GameObject.FindGameObjectWithTag("WindowManager").SendMessage("Push",data);
	}
	void EndReplayAni()
	{
		// With no sunlight left, a replay falls back to stage selection; otherwise the popped
		// WindowData is loaded again.
		if(StaticManager.sunlight < 1)
				GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", "StageSelection");
		else{
		WindowManager wm = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>();
		wm.SendMessage("LoadLevel",wm.Pop());
		}
	}

	void SoundBroke()
	{
		if (soundBreak != null) 
			AudioManager.instance.PlayEffect(soundBreak);
		// levelIndex comes from the WindowData popped in OnEnable.
		StaticManager.failedcount[levelIndex]++;
	}

}
