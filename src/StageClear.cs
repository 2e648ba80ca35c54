/*
 * Drives the stage-clear result screen. OnEnable resets the three star slots and reads the level
 * data from the top window. SetClearData then fills the mission labels, counts confirmed missions
 * as stars and calls ShowContents. ShowContents pays the coin reward, sets up the chest, saves the
 * new best score, unlocks the next level and starts the ShowStar and CountTime coroutines.
 * CountTime counts the reward label up while SoundC loops on the shared oncount flag, and
 * FastForward stops both coroutines and jumps to the final state. canBtnClick turns true when
 * counting ends without a chest, when the chest opens, or on FastForward.
 */
using UnityEngine;
using System.Collections;

public class StageClear : MonoBehaviour
{
	/// <summary>
	/// Index 0 to 2 pair with deadstars; every show step turns the lit star on and its unlit twin
	/// off together.
	/// </summary>
	public GameObject[] stars;
	public GameObject[] deadstars;
	public UILabel defaultRewardLabel;
	public UILabel LevelLabel;
	public UILabel mission1Label;
    public UISprite mission1check;
	public UILabel mission2Label;
    public UISprite mission2check;
	public UILabel mission3Label;
    public UISprite mission3check;
    public string missionSuccessSprite;
    public string missionFailSprite;
	private LevelData leveldata;

    public GameObject panel;
    public ParticleSystem bubble;
    public AudioClip soundcoin;
    public AudioClip soundstar12;
    public AudioClip soundstar3;

	/// <summary>
	/// Seconds from the start of ShowStar: the stars light at 1.2, 1.9 and 2.6 s, and CountTime
	/// adds cointime after the last earned star.
	/// </summary>
	private float star1time = 1.2f;
	private float star2time = 1.9f;
	private float star3time = 2.6f;
	private float cointime = 0.7f;
	
    public bool canBtnClick;
	/// <summary>
	/// Holds a box type "0" to "3" taken from leveldata.boxType, or "empty" or "lock"; it picks the
	/// chest sprite and gates ButtonBoxClick.
	/// </summary>
	private string boxindex = "0";
    public UISprite boxobject;
	/// <summary>
	/// True only when this clear makes the chest available; it decides whether the collider is
	/// enabled after counting and whether FastForward opens the chest.
	/// </summary>
	private bool box;
	private int chapter;
	private int starscore;
	private int default_coin_reward; 
	/// <summary>
	/// True while CountTime runs, and SoundC keeps looping as long as it stays true.
	/// </summary>
	private bool oncount;

	void OnEnable()
    {
        // leveldata must be read here, before ShowContents uses leveldata.boxType.
        WindowData win = Singleton<WindowManager>.Instance.Peek();

        leveldata = (LevelData)win.GetValue("LevelData"); 


        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(false);
            deadstars[i].SetActive(true);
        }

        oncount = false;
        canBtnClick = false;
        // ShowContents only ever turns the lock on, so it is hidden again on every enable;
        // otherwise a lock from an earlier result would remain.
        boxobject.transform.FindChild( "lock" ).gameObject.SetActive( false );
    }

	/// <summary>
	/// objs must hold ints at indices 0 to 3, with the level at 3, and mission id strings at 4 to
	/// 6; any other type makes the casts throw.
	/// </summary>
	public void SetClearData(object[] objs)
	{
        int score = (int)objs[0];
        int totalChlorySeed = (int)objs[1];
        int totalSeed = (int)objs[2];
        int level = (int)objs[3];
		string mission1 = (string)objs[4];
		string mission2 = (string)objs[5];
		string mission3 = (string)objs[6];
        mission1Label.text = Localization.Get("missiontext_" + mission1);
        mission2Label.text = Localization.Get("missiontext_" + mission2);
        mission3Label.text = Localization.Get("missiontext_" + mission3);

        // The end-of-game ad is only requested from level 11 up.
        if (level > 10)
        {
            Singleton<AdManager>.Instance.CallAdvertiseAtGameEnd("normal success", level);
        }

		// Rounds level / 15 up: level 15 gives chapter 1, level 16 gives chapter 2 and level 46
		// gives chapter 4.
		if(level % 15 == 0)
			chapter = level / 15;
		else 
			chapter = level / 15 + 1;
		
		// From 0, each confirmed mission adds one star, so starscore ends between 0 and 3.
		starscore = 0;
		if(Mission.MissionConfirm(mission1))
		{
            mission1check.spriteName = missionSuccessSprite;
			starscore++;	
		}
		else
		{
            mission1check.spriteName = missionFailSprite;
		}
		
		if(Mission.MissionConfirm(mission2))
		{
            mission2check.spriteName = missionSuccessSprite;
            starscore++;
		}
		else
		{
            mission2check.spriteName = missionFailSprite;

		}
		
		if(Mission.MissionConfirm(mission3))
		{
            mission3check.spriteName = missionSuccessSprite;
            starscore++;
		}
		else
		{
            mission3check.spriteName = missionFailSprite;
		}
		
		ShowContents(score, starscore, totalChlorySeed, totalSeed, level);
	}

	/// <summary>
	/// Opens only with three stars and a chest not marked empty. It stops the idle animation and
	/// disables the collider so the chest cannot be opened twice, then passes chapter and boxindex
	/// to TreasureBox.OpenTreasure.
	/// </summary>
	void ButtonBoxClick()
    {
        if (starscore == 3 && boxindex != "empty")
        {
            boxobject.transform.parent.GetComponent<Animation>().Stop();
            boxobject.gameObject.GetComponent<BoxCollider>().enabled = false;
            boxobject.transform.parent.GetComponent<TreasureBox>().OpenTreasure(chapter, boxindex);
            canBtnClick = true;
        }
    }

	void ShowContents(int score, int starCount, int totalChlorySeed, int totalSeed, int level)
	{
        bubble.Play();

        // A successful clear resets this level's fail counter.
        StaticManager.failedcount[level] = 0;

        // Resetting the speed to 1 makes the panel animation play forward at normal pace.
        panel.GetComponent<Animation>()["stageSuccess"].speed = 1.0f;
        panel.GetComponent<Animation>().Play("stageSuccess");
		
		string stage = LevelData.GetLevelSigniture(level);
        LevelLabel.text = level.ToString();
		
		// Started by name so that FastForward can stop it with StopCoroutine("ShowStar").
		StartCoroutine("ShowStar", starCount);
		
		//coin count	
		int previousStars = PreferencesManager.GetLevelScore(stage);	
		
		// Coin reward table: rows are the previous best (0 means first clear), columns are this
		// clear's stars. Chapters 1 to 3 pay less than later chapters. With 0 stars, or a previous
		// best outside 0 to 3, no branch assigns a value, so the reward is 0.
		default_coin_reward = 0;
		// Example: level 50 is chapter 4, so a first clear with 2 stars pays 12, and a later
		// 3-star clear after a best of 2 pays 8.
		if(chapter <= 3)
		{
			if(previousStars == 0) // 첫 클리어일 때
			{					
				if(starCount == 1)
				{
					default_coin_reward = 6;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 8;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 5;
				}
			}
			else if(previousStars == 1) // 별 하나를 딴 스테이지를 다시 클리어했을 때
			{					
				if(starCount == 1)
				{
					default_coin_reward = 3;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 6;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 9;
				}
			}
			else if(previousStars == 2)// 별 2개를 딴 스테이지를 다시 클리어 했을 때
			{
				if(starCount == 1)
				{
					default_coin_reward = 3;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 4;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 7;
				}
			}
			else if(previousStars == 3) // 별 3개를 딴 스테이지를 다시 클리어 했을 때
			{
				if(starCount == 1)
				{
					default_coin_reward = 3;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 4;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 5;
				}
			}
		}
		else
		{
			if(previousStars == 0) // 첫 클리어일 때
			{					
				if(starCount == 1)
				{
					default_coin_reward = 10;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 12;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 6;
				}
			}
			else if(previousStars == 1) // 별 하나를 딴 스테이지를 다시 클리어했을 때
			{					
				if(starCount == 1)
				{
					default_coin_reward = 5;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 8;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 10;
				}
			}
			else if(previousStars == 2)// 별 2개를 딴 스테이지를 다시 클리어 했을 때
			{
				if(starCount == 1)
				{
					default_coin_reward = 5;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 6;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 8;
				}
			}
			else if(previousStars == 3) // 별 3개를 딴 스테이지를 다시 클리어 했을 때
			{
				if(starCount == 1)
				{
					default_coin_reward = 5;
				}
				else if( starCount == 2)
				{
					default_coin_reward = 6;
				}
				else if( starCount == 3)
				{
					default_coin_reward = 6;
				}
			}
		}

		//chest
		if(PreferencesManager.GetMissionSuccess(level))
		{
			box = false;
			boxindex = "empty";
		}
		else if(starCount == 3 && !PreferencesManager.GetMissionSuccess(level))
		{
			box = true;
			boxindex = leveldata.boxType;
			// The mark is saved right away, so any later clear of this level shows the chest as
			// empty even if it is never tapped here.
			PreferencesManager.SetMissionSuccess(level, true);
		}
		else
		{					
			box = false;
			boxindex = "lock";
		}			

        // "0" and "1" both show the wooden chest, but "0" leaves the idle animation speed as it
        // was.
        if(boxindex == "0")
        {
			boxobject.spriteName = "chest_wood_closed";
        }
        else if(boxindex == "1")
        {
			boxobject.spriteName = "chest_wood_closed";
            boxobject.transform.parent.GetComponent<Animation>()["TreasureIdle"].speed = 1.0f;
        }
        else if(boxindex == "2")
        {
			boxobject.spriteName = "chest_iron_closed";
            boxobject.transform.parent.GetComponent<Animation>()["TreasureIdle"].speed = 1.0f;
        }
        else if(boxindex == "3")
        {
			boxobject.spriteName = "chest_gold_closed";
            boxobject.transform.parent.GetComponent<Animation>()["TreasureIdle"].speed = 1.0f;
        }
        else if(boxindex == "empty")
        {
			if(leveldata.boxType == "1")
			{
				boxobject.spriteName = "chest_wood_open";
			}
			else if(leveldata.boxType == "2")
			{
				boxobject.spriteName = "chest_iron_open";
			}
			else if(leveldata.boxType == "3")
			{
				boxobject.spriteName = "chest_gold_open";
			}
			// Speed 0 freezes the idle animation on the open chest; a boxType outside "1" to "3"
			// leaves the sprite unchanged.
			boxobject.transform.parent.GetComponent<Animation>()["TreasureIdle"].speed = 0.0f;
        }
        else if(boxindex == "lock")
        {   
            boxobject.transform.FindChild( "lock" ).gameObject.SetActive( true );
            boxobject.transform.parent.GetComponent<Animation>()["TreasureIdle"].speed = 1.0f;
        }
		boxobject.transform.parent.GetComponent<Animation>().Play("TreasureIdle");	
						
		//update best score
		if(previousStars < starCount)
		{
			PreferencesManager.SetLevelScore(stage, starCount);
            StaticManager.levelscore[level] = starCount;

            // The first-success event fires only when no stars were stored before.
            if (previousStars < 1)
            {
                Analytics.instance.SendEvent("Game", "First Success", level.ToString(), starCount);
            }
		}
		
		// Coins are saved here at once, so the count-up and FastForward only change the display.
		PreferencesManager.SetCoin(PreferencesManager.GetCoin() + default_coin_reward);
		
		StartCoroutine("CountTime", starCount);

        // Unlock?
        if (level % 15 != 0 && StaticManager.levelscore[level + 1] < 0)
        {
            PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(level + 1), 0);
            StaticManager.levelscore[level + 1] = 0;
        }

        if (Singleton<FacebookManager>.Instance.isLogin)
        {
            Singleton<FacebookManager>.Instance.UploadScore(level);
        }
	}

	/// <summary>
	/// Every wait runs even for unearned stars, so the timeline keeps its length; with a score of 2
	/// the third slot stays unlit.
	/// </summary>
	IEnumerator ShowStar(int score)
	{
		yield return new WaitForSeconds(star1time);
		
		if(score >= 1)
		{
			stars[0].SetActive(true);
			deadstars[0].SetActive(false);

            AudioManager.instance.PlayEffect( soundstar12 );
        }
		
		yield return new WaitForSeconds(star2time - star1time);
		
		if(score >= 2)
		{
			stars[1].SetActive(true);
			deadstars[1].SetActive(false);
            AudioManager.instance.PlayEffect( soundstar12 );
        }
		
		yield return new WaitForSeconds(star3time - star2time);
		
		if(score >= 3)
		{
			stars[2].SetActive(true);
			deadstars[2].SetActive(false);

            AudioManager.instance.PlayEffect( soundstar3 );
        }
	}
	
	/// <summary>
	/// Example with 2 stars: 0.5 s, then 1.9 + 0.7 - 0.5 = 2.1 s, so counting starts 2.6 s in, 0.7
	/// s after the second star. With 0 stars it starts after 0.5 s.
	/// </summary>
	IEnumerator CountTime(int score)
	{
		oncount = true;
		
		yield return new WaitForSeconds(0.5f);
		
		if(score == 1)
		{
			yield return new WaitForSeconds(star1time + cointime - 0.5f);			
		}
		
		if(score == 2)
		{
			yield return new WaitForSeconds(star2time + cointime - 0.5f);
		}
		
		if(score == 3)
		{
			yield return new WaitForSeconds(star3time + cointime - 0.5f);
		}
		
        // SoundC's loop lasts only while oncount is true, so the coin sound ends when the count
        // below finishes or FastForward clears the flag.
        gameObject.SendMessage( "SoundC" );

        int rewardIndex = 0;
		// Shows 0 up to reward minus 1, one step every 0.05 s, then the exact total; a reward of
		// 12 takes 0.6 s, and a reward of 0 skips the loop.
		while(rewardIndex < default_coin_reward)
		{
			defaultRewardLabel.text = "x" + rewardIndex;
		
			yield return new WaitForSeconds(0.05f);
			
			rewardIndex++;
		}
		
		defaultRewardLabel.text = "x" + default_coin_reward;

        yield return new WaitForSeconds(0.5f);
		
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");

        oncount = false;		

        // With a chest, the buttons stay locked until ButtonBoxClick; without one, they are freed
        // here.
        if (box)
        {
            boxobject.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
        else
        {
            boxobject.gameObject.GetComponent<BoxCollider>().enabled = false;

            canBtnClick = true;
        }
    }

	/// <summary>
	/// Skips the animations but awards nothing new, since the stars, score and coins were already
	/// saved by ShowContents. When a chest is pending, it is opened right away.
	/// </summary>
	void FastForward()
	{
		canBtnClick = true;
		StopCoroutine("ShowStar");
		StopCoroutine("CountTime");

        oncount = false;


		
		if(starscore >= 1)
		{
			stars[0].SetActive(true);
			deadstars[0].SetActive(false);
		}
		
		if(starscore >= 2)
		{
			stars[1].SetActive(true);
			deadstars[1].SetActive(false);
		}
		
		if(starscore >= 3)
		{
			stars[2].SetActive(true);
			deadstars[2].SetActive(false);
		}

		
		defaultRewardLabel.text = "x" + default_coin_reward;
		
		GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
		
		if (box)
		{
			ButtonBoxClick();
		}
	}
	
	/// <summary>
	/// Plays the coin clip every 0.15 s while oncount holds; a missing clip only silences the loop,
	/// which still waits between checks.
	/// </summary>
	IEnumerator SoundC()
	{		
		while(oncount)
		{
            if (soundcoin != null)
            {
                AudioManager.instance.PlayEffect(soundcoin);
            }
			
			yield return new WaitForSeconds(0.15f);
		}
	}
}
