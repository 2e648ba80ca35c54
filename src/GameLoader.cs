using UnityEngine;

/// <summary>
/// Start-up work of the first scene: reads the saved state, loads the data tables and the
/// language, then tells the splash that loading is complete.
/// </summary>
public class GameLoader : MonoBehaviour {

	void Start() {
		StaticManager.StartStaticManager();
		XmlSerializeCollection.Load("skill", "Data/skill", typeof(SkillDataXml));
		Singleton<MyLocalization>.Instance.EndSetting();

		// Sunlight recharged while the game was closed is credited once the values are loaded.
		GameObject heartManager = GameObject.FindGameObjectWithTag("HeartManager");
		if (heartManager != null)
			heartManager.SendMessage("EndSetting");

		Splash.instance.CompleteLoading();
	}
}
