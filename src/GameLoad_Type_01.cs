/*
 * Reads the map path and level index from the top window, then builds that level's LevelData and
 * loads it in Awake. In Start a loaded window is passed to the WindowManager; when loading
 * returned null, it drops the top window, pops the one beneath it and loads that one instead.
 */
using UnityEngine;

public class GameLoad_Type_01 : MonoBehaviour
{
	private LevelData levelData;

	private WindowData winData;

	private void Awake()
	{
		WindowData windowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		string mapPath = (string)windowData.GetValue("sMapPath");
		int levelIndex = (int)windowData.GetValue("iLevelIndex");
		this.levelData = new LevelData(mapPath, levelIndex);
		this.winData = this.levelData.LoadLevel();
	}

	private void Start()
	{
		if (this.winData != null)
		{
			GameObject.FindGameObjectWithTag("WindowManager").SendMessage("LoadLevel", this.winData);
		}
		else
		{
			GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
			this.winData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Pop();
			GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().LoadLevel(this.winData);
		}
	}
}
