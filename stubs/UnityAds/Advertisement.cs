// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt here: it shows nothing and
// reports the result it is set to.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		public static ShowResult result = ShowResult.Finished;
		public static List<string> shown = new List<string>();

		public static bool IsReady() { return true; }
		public static bool IsReady(string placementId) { return true; }
		public static void Show() { Show("", null); }

		public static void Show(string placementId, ShowOptions options)
		{
			shown.Add(placementId ?? "");
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
