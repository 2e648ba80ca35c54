/*
 * Counts play time in hundredths of a second and drives the timer widgets. Awake reads the level
 * data from the top window and picks the normal or defence widget and the refresh interval by game
 * type and clear type. PausibleUpdate adds up scaled frame time and calls Refresh once the
 * interval is reached. Refresh updates the elapsed label, the defence slider or the challenge
 * countdown, raises onsound for alarms, and sends a game-manager message when challenge time runs
 * out. SoundN repeats the warning clip while onsound holds, with onalarm keeping a second loop
 * from starting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class Timer : PausibleBehaviour
{
	/// <summary>
	/// Elapsed time in hundredths of a second.
	/// </summary>
	public int time;
	/// <summary>
	/// Carries the fractional hundredths that have not yet been added to time.
	/// </summary>
	private float timeRate = 0;

    private LevelData levelData;
	
	public TimerDefence timerdefence;
	
	public TimerNormal timernoraml;

	private bool onsound;
	private bool onalarm;
    public GameObject alarmPanel;

    public AudioClip soundnormal;

	/// <summary>
	/// Measured in hundredths, so 13 refreshes the display about every 0.13 s.
	/// </summary>
	public int updateInterval = 13;
    [HideInInspector]
    public UILabel timeText;
	
	private bool alarm30 = false;
	private bool alarm3 = false;

    void Awake( )
    {
        WindowData win = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        levelData = (LevelData)win.GetValue("LevelData");

        if( StaticManager.gameType == GameType.Stage )
        {
            if( levelData.clearType == "normal" )
            {
                updateInterval = 13;
                timernoraml.gameObject.SetActive(true);
                timerdefence.gameObject.SetActive(false);
                timeText = timernoraml.NormalTimeText;
            }
            else
            {
                updateInterval = 50;
                timernoraml.gameObject.SetActive(false);
                timerdefence.gameObject.SetActive(true);

                if( timerdefence.challengeTimerText != null )
                    timerdefence.challengeTimerText.gameObject.SetActive( false );
            }
        }
        else
        {
            updateInterval = 30;
            timernoraml.gameObject.SetActive(false);
            timerdefence.gameObject.SetActive(true);

            timerdefence.challengeTimerText.text = StaticManager.challengeTime.ToString();

            // A 60 s challenge starts with remaining at 6000 and a slider of 6000 / 12000 = 0.5,
            // since the slider is scaled to 120 s.
            float remaining =StaticManager.challengeTime * 100 - time;
            float fullScale = 12000;

            timerdefence.slider.value = remaining / fullScale;
			timerdefence.challengeTimerText.text = (remaining / 100).ToString("F0");
        }

        onsound = false;
        onalarm = false;
        alarm3 = false;
        alarm30 = false;
        if (alarmPanel != null)
        {
            alarmPanel.SetActive(false);
        }
    }

	/// <summary>
	/// onStart comes from PausibleBehaviour; SoundN also checks it, so the warning stays silent
	/// while paused.
	/// </summary>
	public void OnTimerPause(bool isPause)
	{
		onStart = !isPause;
	}

	/// <summary>
	/// When onsound drops, the loop ends and clears onalarm, which lets PausibleUpdate start a new
	/// loop on the next alarm.
	/// </summary>
	private IEnumerator SoundN()
	{
		while(onsound)
		{
            if (soundnormal != null && onStart == true)
            {
                AudioManager.instance.PlayEffect(soundnormal);
            }
			yield return new WaitForSeconds(2.0f);
		}
        onalarm = false;
    }

	protected override void PausibleUpdate()
	{
        if (onsound && !onalarm)
        {
            onalarm = true;
            gameObject.SendMessage("SoundN");
        }

        // At 60 fps each frame adds about 1.67. After 8 frames timeRate is 13.33, so time gains 13
        // and 0.33 is carried over.
        float deltaTime = Time.deltaTime * 100;
		timeRate += deltaTime;
		if(timeRate >= updateInterval) 
		{
			time += (int)timeRate;
			timeRate -= (int)timeRate;
			Refresh();
		}
	}
	
	public void Refresh()
	{
		if(StaticManager.gameType == GameType.Stage)
		{	
			if(levelData.clearType == "normal")
			{
				timeText.text = Utils.TimeToString(time);
			}
			else if(levelData.clearType == "defence")
			{	
				// The slider falls from 1 to 0 over missionTime seconds. Once 5 s or less remain,
				// onsound is raised and nothing here lowers it again.
				int totalTime = levelData.missionTime * 100;
				
				int restTime = totalTime - time;
				
                float value = (float)restTime / totalTime;

                timerdefence.slider.value = value;
				
				if(restTime <= 500)
				{				
					onsound = true;
				}
			}
		}
		else
		{
			if(levelData.clearType == "normal")
			{
				float remaining =StaticManager.challengeTime * 100 - time;
				float fullScale = 12000;
				
				timerdefence.slider.value = remaining / fullScale;

				timerdefence.challengeTimerText.text = (remaining / 100).ToString("F0");
				
				// The 30 s alarm fires only while remaining is between 29 and 30 s; with a refresh
				// every 0.3 s that window is always hit, and alarm30 keeps it to once.
				if(remaining < 3000 && remaining > 2900 && alarm30 == false)
				{
                    ChallengeAlarm(30);
				}
				if(remaining < 300 && alarm3 == false)
				{
                    ChallengeAlarm(3);
				}

				// The message goes out again on every refresh for as long as remaining stays below
				// zero.
				if(remaining < 0)
				{
                    if (PreferencesManager.GetChallengeTimeExtension() == false)
                    {
			            GameObject.FindGameObjectWithTag("GameManager").SendMessage("ChallengeTimeUp");
                    }
                    else
                    {
                        GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowFail");
                    }
				}
			}
		}
	}

    /// <summary>
    /// Raises onsound for 3 s, and EndAlarm then lowers it, which ends SoundN at its next 2 s
    /// check.
    /// </summary>
    void ChallengeAlarm( int seconds )
    {
		if(seconds == 3)
		{
			alarm3 = true;
		}
		else if( seconds == 30 )
		{
            alarm30 = true;
		}
		
		if(alarmPanel != null)
            alarmPanel.SetActive(true);

        Invoke( "EndAlarm", 3.0f );

        onsound = true;
    }
	
    void EndAlarm( )
    {
        if(alarmPanel != null)
            alarmPanel.SetActive(false);

        onsound = false;
    }

	/// <summary>
	/// Only challenge play adds the elapsed hundredths to the stored challenge play time.
	/// </summary>
	void EndGame()
	{	
		if(StaticManager.gameType == GameType.Challenge)
		{
			int playTime = PreferencesManager.GetChallengePlayTime();
			
			PreferencesManager.SetChallengePlayTime(playTime + time);
		}
	}

}

[System.Serializable]
public class AnimationObject
{
    public GameObject AniObj;
    public string AniName;
}

/// <summary>
/// Its slider and label serve both the defence countdown and the challenge countdown.
/// </summary>
public class TimerDefence : MonoBehaviour
{
	public UISlider slider;
	public UILabel challengeTimerText;
}

public class TimerNormal : MonoBehaviour
{
	public UILabel NormalTimeText;
}
