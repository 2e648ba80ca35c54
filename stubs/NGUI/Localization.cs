// Stand-in for NGUI's Localization and UILocalize: texts come from the TextAsset "Localization" (a CSV file with a
// KEY column and one column per language); a UILocalize puts the text for its key on the UILabel beside it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDict;
	static string[] mLanguages = new string[0];
	static string mLanguage = "English";
	static int mColumn;

	// Selecting a language reloads the file and re-localizes every UILocalize.
	public static string language
	{
		get { return mLanguage; }
		set
		{
			mLanguage = value;
			mDict = null;
			Load();
			foreach (Object o in Object.FindObjectsOfType(typeof(UILocalize)))
				((UILocalize)o).OnLocalize();
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] values;
		if (key == null || !mDict.TryGetValue(key, out values)) return key;
		if (mColumn < values.Length && values[mColumn] != "") return values[mColumn];
		return values.Length > 0 && values[0] != "" ? values[0] : key;
	}

	static void Load()
	{
		if (mDict != null) return;
		mDict = new Dictionary<string, string[]>();
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		string[] lines = asset != null ? asset.text.Replace("\r", "").Split('\n') : new string[0];
		for (int i = 0; i < lines.Length; i++)
		{
			if (lines[i].Trim() == "") continue;
			List<string> cells = SplitCsv(lines[i]);
			string key = cells[0];
			cells.RemoveAt(0);
			if (i == 0) mLanguages = cells.ToArray();
			else mDict[key] = cells.ToArray();
		}
		mColumn = System.Math.Max(0, System.Array.IndexOf(mLanguages, mLanguage));
	}

	// Splits one CSV line; quoted cells may hold commas and "" for a quote; \n stands for a new line.
	static List<string> SplitCsv(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder sb = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c != '"') sb.Append(c);
				else if (i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; }
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(sb.ToString().Replace("\\n", "\n")); sb.Length = 0; }
			else sb.Append(c);
		}
		cells.Add(sb.ToString().Replace("\\n", "\n"));
		return cells;
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	// Sets the text of the UILabel on this object.
	public string value
	{
		set
		{
			UILabel label = GetComponent<UILabel>();
			if (label != null) label.text = value;
		}
	}

	protected virtual void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	// Catches up with a language change made while this object was inactive.
	protected virtual void OnEnable()
	{
		if (mStarted) OnLocalize();
	}

	public virtual void OnLocalize()
	{
		if (!string.IsNullOrEmpty(key)) value = Localization.Get(key);
	}
}
