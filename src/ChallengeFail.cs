/*
 * Shows the end-of-run result when a challenge finishes and compares the run with the stored best.
 * A score is 100 times the level plus the stars, so level 7 with 12 stars scores 712. OnEnable
 * picks the animator result and uploads the higher score. EndAni starts the count-up coroutine and
 * saves a new best, and Exit resets the run to level 1, no stars and 120 time.
 */
using UnityEngine;
using System.Collections;

public class ChallengeFail : MonoBehaviour 
{
	public GameObject best;
	public UILabel best_level;
	public UILabel best_star;
	public UILabel best_score;
	
	public NewIntAnimation current_level;
	public NewIntAnimation current_star;
	public NewIntAnimation current_score;
	public GameObject okPrefab;
	public Animator ani;
	private int[] bestscore;
	public GameObject bubble;
	private int finishMap;

	void OnEnable()
	{
		// challengeMap is cleared here but finishMap keeps its value for the finish analytics event.
		finishMap = StaticManager.challengeMap;
		StaticManager.challengeMap = 0;

		bestscore = PreferencesManager.GetChallengeBestScore();
		best_level.text = bestscore[0].ToString();
		best_star.text = bestscore[1].ToString();
		
		best_score.text = (100*bestscore[0] + bestscore[1]).ToString();
		
		// Result 1 is used while both the retry count and the time-up count are under their caps.
		// Otherwise it is 2 if the board reports a failure, else 3.
		if(StaticManager.challengefail < StaticManager.challengefailmax && StaticManager.challengetimeup < StaticManager.challengetimeupmax)
		{
			ani.SetInteger("Result", 1);
		}
		else if(GameObject.FindGameObjectWithTag("GameBoard").GetComponent<GameBoard>().isFailed())
		{
			ani.SetInteger("Result", 2);
		}
		else
		{
			ani.SetInteger("Result", 3);
		}

		bubble.SetActive(false);
		// The higher of the stored best and this run is uploaded, so a weaker run still posts the
		// best.
		if(100*bestscore[0] + bestscore[1] < 100*StaticManager.challengeLevel + StaticManager.challengeStar)
		{
			Singleton<LeaderBoard>.Instance.UploadScore(100*StaticManager.challengeLevel + StaticManager.challengeStar);
		}
		else
		{
			Singleton<LeaderBoard>.Instance.UploadScore(100*bestscore[0] + bestscore[1]);
		}
	}

	void EndAni()
	{
		StartCoroutine("ShowScore");

		// The best is rewritten only when strictly beaten; a tie keeps the stored level and star
		// pair.
		if(100*bestscore[0] + bestscore[1] < 100*StaticManager.challengeLevel + StaticManager.challengeStar)
		{
			PreferencesManager.SetChallengeBestScore(StaticManager.challengeLevel, StaticManager.challengeStar);
		}
	}


	void ShowParticle()
	{
		bubble.SetActive(true);
	}

	IEnumerator ShowScore()
	{
		Singleton<AdManager>.Instance.CallAdvertiseAtGameEnd("challenge finish", 1);
		
		current_level.Play(StaticManager.challengeLevel);
		current_star.Play(StaticManager.challengeStar);
		
		// The level and star count-ups get 1.1 seconds before the combined score starts counting.
		yield return new WaitForSeconds(1.1f);

		int score = 100*StaticManager.challengeLevel + StaticManager.challengeStar;
		current_score.Play(score);

		Analytics.instance.SendEvent("Challenge", "Finish_" + StaticManager.challengeLevel, finishMap.ToString(), score);

		// Result 4 marks a new best and is set after the score count-up starts.
		if(100*bestscore[0] + bestscore[1] < 100*StaticManager.challengeLevel + StaticManager.challengeStar)
		{
			ani.SetInteger("Result", 4);
		}
	}
	
	public void ButtonExitClick()
	{
		Exit();
	}

	void Exit()
	{
		PreferencesManager.SetChallengeLevel(1);
		PreferencesManager.SetChallengeStar(0);
		PreferencesManager.SetChallengeTime(120);
		StaticManager.challengeLevel = 1;
		StaticManager.challengeStar = 0;
		StaticManager.challengeTime = 120;
		Singleton<WindowManager>.Instance.RemoveBehind("StageSelection");
		Singleton<WindowManager>.Instance.LoadLevel("StageSelection");
		
		Singleton<AdManager>.Instance.CallAdvertiseAtLevelSelection("challenge finish exit", 1);
	}

	public void ButtonRankClick ()
	{
		Analytics.instance.SendEvent("UI", "Leader Board", "finish", 0);
		Singleton<LeaderBoard>.Instance.ShowLeaderBoard();
	}
}
