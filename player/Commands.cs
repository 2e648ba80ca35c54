// The player's typed commands: wait, show, click, down/drag/up, away/back.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Commands
{
	/// <summary>Runs one command line; returns an error text, or null when it ran.</summary>
	public static string Run(string line, TextWriter output)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		switch (words[0])
		{
			case "wait":
				float seconds;
				if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					return "wait S";
				Engine.Run(seconds);
				return null;
			case "show":
				output.Write(TextScreen.Show());
				return null;
			case "click":
				if (words.Length < 2) return "click NAME";
				GameObject target = Find(line.Substring(line.IndexOf(' ') + 1).Trim());
				if (target == null) return "no active object " + words[1];
				UICamera.Tap(target);
				Engine.Step();
				return null;
			case "down":
			case "drag":
			case "up":
				float x, y;
				if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
					return words[0] + " X Y";
				Touch(words[0], x, y);
				return null;
			case "away":
			case "back":
				// The app leaves the screen or comes back to it, as the device tells every script.
				Engine.Pause(words[0] == "away");
				Engine.Step();
				return null;
			default:
				return "unknown command " + words[0];
		}
	}

	/// <summary>A touch at board coordinates: the board sits at the world origin, so they are world points.</summary>
	public static void Touch(string phase, float x, float y)
	{
		Camera cam = Camera.main;
		Vector3 screen = cam != null ? cam.WorldToScreenPoint(new Vector3(x, y, 0f)) : new Vector3(x, y, 0f);
		Input.SetMouse(screen, phase != "up");
		Engine.Step();
	}

	/// <summary>The active object in view named so, or reached by a path a/b/c from a root or any object.</summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('/');
		foreach (GameObject root in Engine.Roots())
		{
			GameObject found = Find(root.transform, parts);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Find(Transform t, string[] parts)
	{
		if (!t.gameObject.activeSelf || !TextScreen.InView(t.gameObject)) return null;
		if (t.name == parts[0])
		{
			Transform hit = t;
			for (int i = 1; i < parts.Length && hit != null; i++)
			{
				Transform next = null;
				foreach (Transform c in hit) if (c.name == parts[i] && c.gameObject.activeSelf) { next = c; break; }
				hit = next;
			}
			if (hit != null) return hit.gameObject;
		}
		foreach (Transform c in t)
		{
			GameObject found = Find(c, parts);
			if (found != null) return found;
		}
		return null;
	}
}
