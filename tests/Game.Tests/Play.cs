using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>What several tests do the way a player does: typed commands, and a boot to the map with saved values.</summary>
static class Play
{
	/// <summary>Runs the player's commands, each of which must be accepted, and returns what they printed.</summary>
	public static string Run(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
			Assert.Null(Commands.Run(line, output));
		return output.ToString();
	}

	/// <summary>Boots with the saved ints given as key=value (the last-play time is now) and waits until the map is up.</summary>
	public static string Boot(string prefsFile, params string[] prefs)
	{
		Scenes.Start(prefsFile, 0);
		foreach (string pref in prefs)
		{
			string[] kv = pref.Split('=');
			PlayerPrefs.SetInt(kv[0], int.Parse(kv[1]));
		}
		PlayerPrefs.SetString("Chlory_LastPlayTime_", DateTime.Now.ToString());
		Engine.Run(10f);
		Assert.Equal("StageSelection", Engine.loadedScene);
		return TextScreen.Show().Replace("\r", "");
	}
}
