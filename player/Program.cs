// The start: does the engine's part for the game's scripts. It boots the first scene, builds each scene the
// code loads by name (see Scenes), runs fixed frames, takes typed taps and touches, and prints the screen as text.
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
		string prefs = null;
		int seed = 0;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
			else { Console.Error.WriteLine("usage: player [--prefs FILE] [--seed N]"); return 2; }
		}
		Scenes.Start(prefs, seed);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			if (line == "quit") break;
			string error = Commands.Run(line, Console.Out);
			if (error != null) Console.WriteLine("? " + error);
		}
		return 0;
	}
}
