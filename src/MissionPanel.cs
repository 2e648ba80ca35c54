/*
 * Shows up to three mission slots and marks them done. setMission fills each slot's code from a
 * comma list, and the Missions text setter turns the code into localized label text. ShowPanel
 * receives met codes, completes the first matching unfinished slot, plays its clear animation and
 * reports the slot index to the callback given to SetClearCallback. GameEnd flags the remaining
 * slots and drops the callback.
 */
using UnityEngine;
using System.Collections;
using System;

public class Missionpanel : MonoBehaviour {
	public delegate void ClearCallback(int index);
	public Missions[] mission = new Missions[3];
	private ClearCallback clearCallback;
	private bool isNormal = true;
	public void SetClearCallback(ClearCallback clearCallback)
	{
		this.clearCallback = clearCallback;
	}
	
	void AppearAnimation()
	{
		StartCoroutine("AppearMissions");
	}
	
	private IEnumerator AppearMissions()
	{	


		// Stage games show a star per slot and other game types show a medal; HidePanel follows
		// the same choice.
		isNormal = StaticManager.gameType == GameType.Stage;

		for(int i = 0;i<mission.Length;i++)
		{
			mission[i].missionAnimation.SetBool("appear", true);
			mission[i].missionStar.gameObject.SetActive(isNormal);
			mission[i].missionMedal.gameObject.SetActive(!isNormal);
			yield return new WaitForSeconds(0.2f);
		}
	}

	void setMission(string missionType)
	{
		string[] fields = missionType.Split(new string[]{","}, StringSplitOptions.RemoveEmptyEntries);
		// Empty entries are dropped before counting, so "a,,b" yields two fields; five are
		// required although only the first three are used.
		if ( fields.Length >= 5)
		{
			mission[0].text = fields[0];
			mission[0].success = false;	
			mission[1].text = fields[1];
			mission[1].success = false;	
			mission[2].text = fields[2];
			mission[2].success = false;	
		}
		
	}
	
	public void ShowPanel(string missionIndex)
	{	
		bool isClear = false;
		int clearIndex = 0;

		// At most one slot completes per call, and a slot already marked successful never matches
		// again, so repeated codes have no effect.
		if(missionIndex == mission[0].text && mission[0].success == false)
		{
			mission[0].success = true;
			StartCoroutine("HidePanel" , 0);
			clearIndex = 0;
			isClear = true;
		}
		else if(missionIndex == mission[1].text && mission[1].success == false)
		{
			mission[1].success = true;
			StartCoroutine("HidePanel" , 1);
			clearIndex = 1;
			isClear = true;
		}
		else if(missionIndex == mission[2].text && mission[2].success == false)
		{
			mission[2].success = true;
			StartCoroutine("HidePanel" , 2);
			clearIndex = 2;
			isClear = true;
		}

		if(clearCallback != null && isClear)
		{
			clearCallback(clearIndex);
		}
		
	}
	
	private void GameEnd()
	{
		if(mission[0].success==false)
		{
			mission[0].missionAnimation.SetBool("missionComplete", true);
		}
		
		if(mission[1].success==false)
		{
			mission[1].missionAnimation.SetBool("missionComplete", true);
		}
		
		if(mission[2].success==false)
		{
			mission[2].missionAnimation.SetBool("missionComplete", true);
		}	

		clearCallback = null;
	}
	
	
	private IEnumerator HidePanel(int index)
	{
		if(isNormal)
		{
			// Steps the star from frame 05 down to 01 at 0.07 seconds each, then shows the plain
			// star and waits 0.4 seconds before the complete animation.
			mission[index].missionStar.spriteName = "time_starDeath_05";
			yield return new WaitForSeconds(0.07f);
			mission[index].missionStar.spriteName = "time_starDeath_04";
			yield return new WaitForSeconds(0.07f);
			mission[index].missionStar.spriteName = "time_starDeath_03";
			yield return new WaitForSeconds(0.07f);
			mission[index].missionStar.spriteName = "time_starDeath_02";
			yield return new WaitForSeconds(0.07f);
			mission[index].missionStar.spriteName = "time_starDeath_01";
			yield return new WaitForSeconds(0.07f);
			mission[index].missionStar.spriteName = "time_star";
			yield return new WaitForSeconds(0.2f);
			yield return new WaitForSeconds(0.2f);
		}
		else
		{
			mission[index].missionMedal.color = Color.white;
			yield return new WaitForSeconds(0.2f);
		}
		
		mission[index].missionAnimation.SetBool("missionComplete", true);
	}
}
[Serializable]
public class Missions
{
	public bool success;
	private string _text;
	public string text
	{
		set
		{
			_text = value;
			// Shows the localized entry for "missiontext_" plus the code, so missionText must be
			// assigned before text is set.
			missionText.text = Singleton<MyLocalization>.Instance.Get(("missiontext_" + value)).text;			
		}
		get
		{
			return _text;
		}
	}
	
	public UILabel missionText;
	public UISprite missionStar;
	public UISprite missionMedal;
	public Animator missionAnimation;
}
