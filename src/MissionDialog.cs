/*
 * Start popup for a level. Awake takes LevelData from the window on top of the WindowManager and
 * records that level as the last played. The creator passes the mission text, rate and GameManager
 * through SetData and the start action through SetAction. Start then draws the rate icons and
 * skill panels. OKFunction starts the level once, and ButtonExitClick returns to stage selection
 * instead.
 */
using UnityEngine;
using System.Collections;

public class MissionDialog : MonoBehaviour {
	public GameManager gm;	//GameManager - 스킬 데이터 체크용
	[HideInInspector]
	public int missionRate;
	public Animation ani;
	public TweenAlpha back;
	public LevelData levelData;	// levelData - 맵별 데이터
	private int levelindex;	// index - 레벨의 인덱스
	public UILabel indexLabel;	// indexLabel - index현재 표시 UI
	public GameObject[] rateIcon;
	public StartPopupSkillUI[] skillUIs;
	public UILabel missionLabel;	// missionLabel - mission텍스트 UI
	private System.Action okFunc;
	private bool isStart;

	void Awake()
	{
		isStart = false;

		WindowData currentWindowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		levelData = (LevelData)currentWindowData.GetValue("LevelData");
		levelindex = levelData.levelIndex;

		PreferencesManager.SetLastPlayLevel(levelindex);
	}
	
	public void SetData(string missionText, int missionRate, GameManager gameManager)
	{
		gm = gameManager;
		missionLabel.text = missionText;
		this.missionRate = missionRate;
	}
	
	public void SetAction(System.Action okFunc)
	{
		this.okFunc = okFunc;
	}

	// Use this for initialization
	void Start () {
		indexLabel.text = levelindex.ToString();

		for(int index = 0; index < rateIcon.Length; ++index)
		{
			rateIcon[index].SetActive(false);
		}

		// Icon 0 is always shown and each lower bound adds one more icon. For example, missionRate
		// 50 shows icons 0, 1 and 2; the array needs at least five entries.
		rateIcon[0].SetActive(true);
		
		if(missionRate <= 80)
		{
			rateIcon[1].SetActive(true);
		}
		
		if(missionRate <= 60)
		{
			rateIcon[2].SetActive(true);
			
		}
		
		if(missionRate <= 40)
		{
			rateIcon[3].SetActive(true);
			
		}
		
		if(missionRate <= 20)
		{
			rateIcon[4].SetActive(true);
		}
		
		ani.Play("StartPopupAni");

		//StartPopupSkillUI스크립트를 통해서 스킬 데이터를 뽑 
		foreach(StartPopupSkillUI skillUI in skillUIs)
		{
			if(skillUI != null)
			{
				skillUI.UpdateData(gm, levelindex);
			}
		}
	}

	public void OKFunction()
	{
		// isStart makes every press after the first do nothing.
		if(isStart == false)
		{
			isStart = true;
			
			// The per-level key reads 0 until the first press writes 1, so "First Try" is sent
			// only once per level.
			bool isFirstPlay = PlayerPrefs.GetInt("try_level_" + levelindex.ToString(), 0) < 1;			
			if(isFirstPlay == true)
			{			
				Analytics.instance.SendEvent("Game","First Try", levelindex.ToString(), 0);			
			}
			
			PlayerPrefs.SetInt("try_level_" + levelindex.ToString(), 1);			
			PlayerPrefs.Save();
			Analytics.instance.SendEvent("Game","Start", levelindex.ToString(), 0);
			if(okFunc != null)
			{
				okFunc();
				// Cleared after the call so the action runs at most once.
				okFunc = null;
			}
			
			ani.Play("StartPopupAni_disappear");
			
			UIStatus.instance.UseHeart();		
			
			// The popup is destroyed one second later, which leaves time for the disappear
			// animation.
			StartCoroutine("ClosePopup");
			
			back.Play (false);
		}
	}
	
	public void ButtonExitClick()
	{
		WindowData windowData = new WindowData ("StageSelection");
		GameObject.FindGameObjectWithTag ("WindowManager").SendMessage ("LoadLevel", windowData);

		Analytics.instance.SendEvent("Game", "Start_Exit", levelindex.ToString(),0);       // Normal Exit 추가


		if(levelindex>10){
			Singleton<AdManager>.Instance.CallAdvertiseAtLevelSelection("normal exit" ,levelindex);
		}
	}
	
	private IEnumerator ClosePopup()
	{		
		yield return new WaitForSeconds(1.0f);		
		Destroy(gameObject);
	}
}
