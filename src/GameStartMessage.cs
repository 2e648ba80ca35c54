/*
 * Runs the level intro. Start begins the stage animation and the numbered index animations, then
 * builds the level-number digit sprites the same way GameStage does. EndStageAnimation starts the
 * title animation, and EndTitleAnimation sends PlayGame to the object tagged GameManager and
 * destroys this intro.
 */
using System;
using UnityEngine;

public class GameStartMessage : MonoBehaviour
{
	public GameObject stage;

	public GameObject[] index;

	public GameObject title;

	public UISprite index1sp;

	public UISprite index2sp;

	public UISprite index3sp;

	private int levelIndex;

	private string index1;

	private string index2;

	private string index3;

	private void Start()
	{
		this.stage.SendMessage("DoAni");
		for (int i = 0; i < this.index.Length; i++)
		{
			// Index animations are numbered from 1, so the first element gets 1.
			this.index[i].SendMessage("DoAni", i + 1);
		}
		WindowData windowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		// Stage games read the index from the top window; other game types show the challenge
		// level.
		if (StaticManager.gameType == GameType.Stage)
		{
			this.levelIndex = (int)windowData.GetValue("iLevelIndex");
		}
		else
		{
			this.levelIndex = StaticManager.challengeLevel;
		}
		if (this.levelIndex / 100 == 0)
		{
			if (this.levelIndex % 100 / 10 == 0)
			{
				this.index1 = "font3_0" + (this.levelIndex % 10).ToString();
				this.index2sp.gameObject.SetActive(false);
				this.index3sp.gameObject.SetActive(false);
			}
			else
			{
				this.index1 = "font3_0" + (this.levelIndex % 100 / 10).ToString();
				this.index2 = "font3_0" + (this.levelIndex % 10).ToString();
				this.index3sp.gameObject.SetActive(false);
			}
		}
		else if (this.levelIndex >= 100)
		{
			this.index1 = "font3_0" + (this.levelIndex / 100).ToString();
			this.index2 = "font3_0" + (this.levelIndex % 100 / 10).ToString();
			this.index3 = "font3_0" + (this.levelIndex % 10).ToString();
		}
		if (Singleton<MyLocalization>.Instance.GetLanguage() == "Spanish")
		{
			this.index1 += "_es";
			this.index2 += "_es";
			this.index3 += "_es";
		}
		this.index1sp.spriteName = this.index1;
		this.index2sp.spriteName = this.index2;
		this.index3sp.spriteName = this.index3;
		// Only stage games record the level as the last one played.
		if (StaticManager.gameType == GameType.Stage)
		{
			PreferencesManager.SetLastPlayLevel(this.levelIndex);
		}
	}

	private void EndStageAnimation()
	{
		this.title.SendMessage("DoAni");
	}

	private void EndTitleAnimation()
	{
		// DontRequireReceiver avoids an error when no receiving method exists.
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("PlayGame", SendMessageOptions.DontRequireReceiver);
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
