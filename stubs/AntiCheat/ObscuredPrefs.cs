// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs: values are kept plainly through PlayerPrefs under the same key.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
		public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
		public static void Save() { PlayerPrefs.Save(); }
	}
}
