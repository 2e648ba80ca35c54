using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Interstitial ads. The counters are raised by the callers: normalAdCount on every failed or
/// abandoned stage, challengeAdCount on every cleared challenge level. When a counter reaches its
/// interval, the next call of its kind (a location starting with "challenge" or not) shows an ad
/// and starts the count again.
/// </summary>
public class AdManager : Singleton<AdManager> {
	public static int normalAdCount = 0;
	public static int challengeAdCount = 0;

	public int normalAdInterval = 3;
	public int challengeAdInterval = 3;

	public void CallAdvertiseAtGameEnd(string location, int level) {
		CallAdvertise(location, level);
	}

	public void CallAdvertiseAtLevelSelection(string location, int level) {
		CallAdvertise(location, level);
	}

	void CallAdvertise(string location, int level) {
		bool challenge = location.StartsWith("challenge");
		int count = challenge ? challengeAdCount : normalAdCount;
		int interval = challenge ? challengeAdInterval : normalAdInterval;
		// Not ready: the count is kept, so the next call tries again.
		if(count < interval || !Advertisement.IsReady()) {
			return;
		}
		if(challenge) {
			challengeAdCount = 0;
		} else {
			normalAdCount = 0;
		}
		Debug.Log("Interstitial at " + location + " " + level);
		Advertisement.Show();
	}
}
