// Stand-in for the Google Analytics v4 plugin, an analytics service that is not rebuilt here: it keeps one line per
// hit in `hits` and sends nothing; each view and event is also printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class HitBuilder<T> where T : HitBuilder<T>
{
	readonly SortedDictionary<int, string> dimensions = new SortedDictionary<int, string>();
	readonly SortedDictionary<int, string> metrics = new SortedDictionary<int, string>();

	public T SetCustomDimension(int dimensionNumber, string value)
	{
		dimensions[dimensionNumber] = value;
		return (T)this;
	}

	public T SetCustomMetric(int metricNumber, string value)
	{
		metrics[metricNumber] = value;
		return (T)this;
	}

	// e.g. " cd1=5 cd2=0 cm3=10"
	protected string Customs()
	{
		return string.Concat(dimensions.Select(d => " cd" + d.Key + "=" + d.Value))
			+ string.Concat(metrics.Select(m => " cm" + m.Key + "=" + m.Value));
	}
}

public class EventHitBuilder : HitBuilder<EventHitBuilder>
{
	string category, action, label;
	long value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }

	public override string ToString()
	{
		return "event " + category + "/" + action + "/" + label + "/" + value + Customs();
	}
}

public class AppViewHitBuilder : HitBuilder<AppViewHitBuilder>
{
	string screenName;

	public AppViewHitBuilder SetScreenName(string screenName) { this.screenName = screenName; return this; }

	public override string ToString() { return "screen " + screenName + Customs(); }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public List<string> hits = new List<string>();
	/// <summary>
	/// Never read in this stub; the plugin uses it as the seconds between automatic dispatches.
	/// </summary>
	public int dispatchPeriod;

	// Hits would be sent to the service here; they stay in `hits`.
	public void DispatchHits() { }
	public void StartSession() { hits.Add("session start"); }
	public void StopSession() { hits.Add("session stop"); }
	public void LogEvent(EventHitBuilder builder) { Print(builder.ToString()); }
	public void LogScreen(AppViewHitBuilder builder) { Print(builder.ToString()); }

	void Print(string hit)
	{
		hits.Add(hit);
		System.Console.WriteLine("Analytics: " + hit);
	}

	public void LogException(string exceptionDescription, bool isFatal)
	{
		hits.Add("exception " + exceptionDescription + (isFatal ? " (fatal)" : ""));
	}

	public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
	{
		hits.Add("timing " + timingCategory + "/" + timingName + "/" + timingLabel + " " + timingInterval + "ms");
	}
}
