using UnityEngine;

/// <summary>
/// Starts the challenge run from the map's challenge button: a random map for the run's level is
/// loaded through Temp_Loading into the challenge round. The sunlight is spent later, by the
/// round's mission dialog on level 1.
/// </summary>
public class ChallengeStart : MonoBehaviour {
	bool loading;

	public void ButtonStartClick() {
		// The challenge opens with its notice (PreferencesManager.SetChallengeConfirm).
		if(loading || !PreferencesManager.GetChallengeConfirm()) {
			return;
		}
		loading = true;
		StaticManager.gameType = GameType.Challenge;
		if(StaticManager.challengeLevel == 1) {
			// A new run gets all its retries and time extensions again.
			StaticManager.challengefail = 0;
			StaticManager.challengetimeup = 0;
		}
		int level = StaticManager.challengeLevel;
		WindowData data = new WindowData("Temp_Loading");
		data.Add("sMapPath", ChallengeMaploader.GetChallengeMapPath(level));
		data.Add("iLevelIndex", level);
		Singleton<WindowManager>.Instance.LoadLevel(data);
	}
}
