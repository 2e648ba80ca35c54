/*
 * Wraps a GoogleAnalyticsV4 component so other code can send screen views, events, exceptions,
 * timings and a once-per-day custom-metric event through the static instance. Each view and event
 * hit is built with custom dimensions read from PreferencesManager, so every hit carries a
 * snapshot of player state: counts, sunlight, coins, last stage, purchase count, a star total and
 * hours since the tutorial was cleared. Start configures dispatch and opens a session before any
 * hit is sent. SendCustomMetric stores the send date in PlayerPrefs and uses it to limit itself to
 * one send per day.
 */
using UnityEngine;
using System.Collections.Generic;

public class Analytics : MonoBehaviour {
	const string metricPrefKey = "Metric Send Date";
	/// <summary>
	/// Overwritten in every Awake, so it points to the most recently awakened Analytics component.
	/// </summary>
	public static Analytics instance = null;

	public GoogleAnalyticsV4 ga;

	void Awake() {
		instance = this;
	}

	void Start () {
		// Sets the dispatch period to 30, then flushes any queued hits before the first session
		// starts.
		ga.dispatchPeriod = 30;
		ga.DispatchHits();
		ga.StartSession();
	}

	/// <summary>
	/// True starts a session and false stops one.
	/// </summary>
	public void StartSession(bool isStart) {
		if(isStart) {
			ga.StartSession();
		}
		else {
			ga.StopSession();
		}
	}

	/// <summary>
	/// Does nothing when ga is unassigned, so views are dropped rather than throwing.
	/// </summary>
	public void SendView(string view) {
		if(ga != null) {
			AppViewHitBuilder viewBuilder = GetViewHitBuilder();
			viewBuilder.SetScreenName(view);

			ga.LogScreen(viewBuilder);
		}
	}

	public void SendException(string message, bool fatal) {
		if(ga != null) {
			ga.LogException(message, fatal);
		}
	}

	/// <summary>
	/// All four fields are always set, so omitted arguments are sent as null action and label and a
	/// value of 0.
	/// </summary>
	public void SendEvent(string category, string action = null, string label = null, long value = 0) {
		if(ga != null) {
			EventHitBuilder builder = GetEventHitBuilder();
			builder.SetEventCategory(category);
			builder.SetEventAction(action);
			builder.SetEventLabel(label);
			builder.SetEventValue(value);

			ga.LogEvent(builder);
		}
	}

	/// <summary>
	/// Calls ga without a null check, so ga must be assigned before this is used.
	/// </summary>
	public void SendTiming(string category, long milliseconds, string name, string label) {
		ga.LogTiming(category, milliseconds, name, label);
	}


	/// <summary>
	/// The number is the custom dimension index passed to SetCustomDimension; a missing key throws
	/// KeyNotFoundException.
	/// </summary>
	static Dictionary<string, int> dimensionDict = new Dictionary<string,int> {
		{"Total Play Time", 1},
		{"Total Play Count", 2},
		{"Total Challenge Count", 3},
		{"Current Sunlight", 4},
		{"Current Coin", 5},
		{"Total Star", 6},
		{"Facebook Connect", 7},
		{"Last Stage", 8},
		{"Free Sunlight", 9},
		{"InApp Count", 10},
	};
	/// <summary>
	/// The number is the custom metric index passed to SetCustomMetric in SendCustomMetric.
	/// </summary>
	static Dictionary<string, int> metricDict = new Dictionary<string, int> {
		{"Consumed Sunlight", 1},
		{"M Current Sunlight", 2},
		{"Consumed Coin", 3},
		{"M Current Coin", 4},
		{"M Last Stage", 5},
		{"M Total Play Count1", 6},
		{"M Total Play Count2", 7},
		{"Best Challenge Score", 8},
		{"Purchase Count", 9},
		{"M Total Star", 10},
		{"Current Skill 1", 11},
		{"Current Skill 2", 12},
		{"Current Skill 3", 13},
		{"Current Skill 4", 14},
	};

	/// <summary>
	/// Sets nine of the ten dimensions; "Free Sunlight" is added only by GetViewHitBuilder.
	/// </summary>
	EventHitBuilder GetEventHitBuilder() {
		EventHitBuilder builder = new EventHitBuilder();
		
		int totalStars = 0;
		// Sums only positive scores over level indices 0 to 105, e.g. scores 3, 0, -1 and 2 give
		// 5.
		for(int i = 0; i < 106; i++) {
			int score = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(i));
			if(score > 0) {
				totalStars += score;
			}
		}
		
		System.TimeSpan time = System.DateTime.Now - PreferencesManager.GetTutorialClearDate();
		
		// The cast truncates, e.g. 2 days and 5.9 hours since the tutorial clear date gives "53".
		builder.SetCustomDimension(dimensionDict["Total Play Time"], ((int)time.TotalHours).ToString());
		builder.SetCustomDimension(dimensionDict["Total Play Count"], PreferencesManager.GetFinishGameCount().ToString());
		builder.SetCustomDimension(dimensionDict["Total Challenge Count"], PreferencesManager.GetFinishChallengeCount().ToString());
		builder.SetCustomDimension(dimensionDict["Current Sunlight"], PreferencesManager.GetSunlight().ToString());
		builder.SetCustomDimension(dimensionDict["Current Coin"], PreferencesManager.GetCoin().ToString());
		builder.SetCustomDimension(dimensionDict["Total Star"], totalStars.ToString());
		builder.SetCustomDimension(dimensionDict["Facebook Connect"], Singleton<FacebookManager>.Instance.isLogin ? "1" : "0");
		builder.SetCustomDimension(dimensionDict["Last Stage"], PreferencesManager.GetLastPlayLevel().ToString());
		builder.SetCustomDimension(dimensionDict["InApp Count"], PreferencesManager.GetPurchaseItemCount().ToString());
		
		return builder;
	}
	
	/// <summary>
	/// Same dimensions as GetEventHitBuilder plus "Free Sunlight" from GetHeartItemState as "1" or
	/// "0".
	/// </summary>
	AppViewHitBuilder GetViewHitBuilder() {
		AppViewHitBuilder viewBuilder = new AppViewHitBuilder();
		
		int totalStars = 0;
		for(int i = 0; i < 106; i++) {
			int score = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(i));
			if(score > 0) {
				totalStars += score;
			}
		}
		
		System.TimeSpan time = System.DateTime.Now - PreferencesManager.GetTutorialClearDate();
		
		viewBuilder.SetCustomDimension(dimensionDict["Total Play Time"], ((int)time.TotalHours).ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Total Play Count"], PreferencesManager.GetFinishGameCount().ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Total Challenge Count"], PreferencesManager.GetFinishChallengeCount().ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Current Sunlight"], PreferencesManager.GetSunlight().ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Current Coin"], PreferencesManager.GetCoin().ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Total Star"], totalStars.ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Facebook Connect"], Singleton<FacebookManager>.Instance.isLogin ? "1" : "0");
		viewBuilder.SetCustomDimension(dimensionDict["Last Stage"], PreferencesManager.GetLastPlayLevel().ToString());
		viewBuilder.SetCustomDimension(dimensionDict["Free Sunlight"], PreferencesManager.GetHeartItemState() ? "1" : "0");
		viewBuilder.SetCustomDimension(dimensionDict["InApp Count"], PreferencesManager.GetPurchaseItemCount().ToString());
		
		return viewBuilder;
	}
	
	public void SendCustomMetric() {
		// With no saved date this returns null, which never equals today, so the first call always
		// sends.
		string lastDate = PlayerPrefs.GetString(metricPrefKey, null);
		// The whole date is stored, so metrics go out at most once per calendar day, e.g.
		// "2024-05-14" today blocks a second send until the 15th.
		string today = System.DateTime.Now.ToString("yyyy-MM-dd");
		
		if(lastDate != today) {
			// Starts from the event builder, so the metric event also carries all its custom
			// dimensions.
			EventHitBuilder builder = GetEventHitBuilder();
			
			int totalStars = 0;
			for(int i = 0; i < 106; i++) {
				int score = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(i));
				if(score > 0) {
					totalStars += score;
				}
			}

			builder.SetCustomMetric(metricDict["Consumed Sunlight"], PreferencesManager.GetConsumedSunlightCount().ToString());
			builder.SetCustomMetric(metricDict["M Current Sunlight"], PreferencesManager.GetSunlight().ToString());
			builder.SetCustomMetric(metricDict["Consumed Coin"], PreferencesManager.GetConsumedCoinCount().ToString());
			builder.SetCustomMetric(metricDict["M Current Coin"], PreferencesManager.GetCoin().ToString());
			builder.SetCustomMetric(metricDict["M Last Stage"], PreferencesManager.GetLastPlayLevel().ToString());
			builder.SetCustomMetric(metricDict["M Total Play Count1"], PreferencesManager.GetFinishGameCount().ToString());
			builder.SetCustomMetric(metricDict["M Total Play Count2"], PreferencesManager.GetFinishChallengeCount().ToString());
			builder.SetCustomMetric(metricDict["Best Challenge Score"], PreferencesManager.GetChallengeBestScore().ToString());
			builder.SetCustomMetric(metricDict["Purchase Count"], PreferencesManager.GetPurchaseItemCount().ToString());
			builder.SetCustomMetric(metricDict["M Total Star"], totalStars.ToString());
			// Skill slots 1 to 4 map to metrics 11 to 14.
			builder.SetCustomMetric(metricDict["Current Skill 1"], PreferencesManager.GetItem(1).ToString());
			builder.SetCustomMetric(metricDict["Current Skill 2"], PreferencesManager.GetItem(2).ToString());
			builder.SetCustomMetric(metricDict["Current Skill 3"], PreferencesManager.GetItem(3).ToString());
			builder.SetCustomMetric(metricDict["Current Skill 4"], PreferencesManager.GetItem(4).ToString());

			ga.LogEvent(builder);
			
			// The date is written only after LogEvent returns, and Save flushes PlayerPrefs to
			// disk so the limit survives a restart.
			PlayerPrefs.SetString(metricPrefKey, today);
			PlayerPrefs.Save();
		}
	}
}
