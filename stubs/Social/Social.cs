// Stand-in for Unity's Social API (leaderboards and achievements), a service that is not rebuilt here: it keeps
// and prints what is reported.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Social
	{
		public static List<KeyValuePair<string, long>> scores = new List<KeyValuePair<string, long>>();
		public static List<KeyValuePair<string, double>> achievements = new List<KeyValuePair<string, double>>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			scores.Add(new KeyValuePair<string, long>(board, score));
			Console.WriteLine("Leaderboard " + board + ": " + score);
			if (callback != null) callback(true);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			achievements.Add(new KeyValuePair<string, double>(achievementID, progress));
			Console.WriteLine("Achievement " + achievementID + ": " + progress + "%");
			if (callback != null) callback(true);
		}

		public static void ShowLeaderboardUI() { Console.WriteLine("Leaderboard"); }
	}
}
