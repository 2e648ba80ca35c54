/*
 * Shows the current level index as up to three digit sprites, each named "font3_0" plus one digit,
 * with "_es" appended for Spanish. Unused digit sprites are hidden: 7 uses only the first, 47
 * gives digits 4 and 7 and hides the third, and 123 fills all three.
 */
using UnityEngine;

public class GameStage : MonoBehaviour
{
	public UISprite index1sp;

	public UISprite index2sp;

	public UISprite index3sp;

	private string index1;

	private string index2;

	private string index3;

	private void Start()
	{
		WindowData windowData = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
		int levelIndex = (int)windowData.GetValue("iLevelIndex");
		// Values below 100 take one or two digits depending on the tens place; 100 and above take
		// hundreds, tens and units.
		if (levelIndex / 100 == 0)
		{
			if (levelIndex % 100 / 10 == 0)
			{
				this.index1 = "font3_0" + (levelIndex % 10).ToString();
				this.index2sp.gameObject.SetActive(false);
				this.index3sp.gameObject.SetActive(false);
			}
			else
			{
				this.index1 = "font3_0" + (levelIndex % 100 / 10).ToString();
				this.index2 = "font3_0" + (levelIndex % 10).ToString();
				this.index3sp.gameObject.SetActive(false);
			}
		}
		else if (levelIndex >= 100)
		{
			this.index1 = "font3_0" + (levelIndex / 100).ToString();
			this.index2 = "font3_0" + (levelIndex % 100 / 10).ToString();
			this.index3 = "font3_0" + (levelIndex % 10).ToString();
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
	}
}
