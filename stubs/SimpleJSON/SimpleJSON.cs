// Stand-in for the SimpleJSON library (JSONNode, JSONArray, JSONClass, JSONBinaryTag); the leaf class JSONData and the
// JSON helper are the game's own (src/SimpleJSON/jsondata.cs).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SimpleJSON
{
	public enum JSONBinaryTag { Array = 1, Class = 2, Value = 3, IntValue = 4, DoubleValue = 5, BoolValue = 6, FloatValue = 7 }

	public class JSONNode
	{
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual JSONNode this[int aIndex] { get { return null; } set { } }
		public virtual JSONNode this[string aKey] { get { return null; } set { } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual void Add(JSONNode aItem) { Add("", aItem); }

		public override string ToString() { return "JSONNode"; }
		public virtual string ToString(string aPrefix) { return ToString(); }
		public virtual void Serialize(BinaryWriter aWriter) { }

		public virtual int AsInt
		{
			get { int v; return int.TryParse(Value, NumberStyles.Integer, Inv, out v) ? v : 0; }
			set { Value = value.ToString(Inv); }
		}

		public virtual float AsFloat
		{
			get { float v; return float.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0f; }
			set { Value = value.ToString(Inv); }
		}

		public virtual double AsDouble
		{
			get { double v; return double.TryParse(Value, NumberStyles.Float, Inv, out v) ? v : 0.0; }
			set { Value = value.ToString(Inv); }
		}

		public virtual bool AsBool
		{
			get { bool v; return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value); }
			set { Value = value ? "true" : "false"; }
		}

		public static string Escape(string aText)
		{
			StringBuilder sb = new StringBuilder();
			foreach (char c in aText ?? "")
			{
				switch (c)
				{
					case '\\': sb.Append("\\\\"); break;
					case '"': sb.Append("\\\""); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					default: sb.Append(c); break;
				}
			}
			return sb.ToString();
		}

		// Objects become JSONClass, arrays JSONArray, and strings, numbers, true/false/null JSONData with their text.
		public static JSONNode Parse(string aJSON)
		{
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			// Any text after the value throws here; SimpleJSON's own parser does not check for it.
			if (i != aJSON.Length) throw new System.Exception("JSON Parse: unexpected text at " + i);
			return node;
		}

		static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static void Expect(string s, ref int i, char c)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length || s[i] != c) throw new System.Exception("JSON Parse: '" + c + "' expected at " + i);
			i++;
		}

		static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			if (i >= s.Length) throw new System.Exception("JSON Parse: value expected at " + i);
			char c = s[i];
			if (c == '{')
			{
				JSONClass obj = new JSONClass();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == '}') { i++; return obj; }
				while (true)
				{
					SkipSpace(s, ref i);
					// Keys must be quoted strings here, or this throws; SimpleJSON's own parser
					// also accepts bare keys.
					string key = ParseString(s, ref i);
					Expect(s, ref i, ':');
					obj.Add(key, ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, '}');
					return obj;
				}
			}
			if (c == '[')
			{
				JSONArray arr = new JSONArray();
				i++;
				SkipSpace(s, ref i);
				if (i < s.Length && s[i] == ']') { i++; return arr; }
				while (true)
				{
					arr.Add(ParseValue(s, ref i));
					SkipSpace(s, ref i);
					if (i < s.Length && s[i] == ',') { i++; continue; }
					Expect(s, ref i, ']');
					return arr;
				}
			}
			if (c == '"') return Leaf(ParseString(s, ref i));
			int start = i;
			while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '-' || s[i] == '+' || s[i] == '.')) i++;
			if (i == start) throw new System.Exception("JSON Parse: unexpected '" + c + "' at " + i);
			return Leaf(s.Substring(start, i - start));
		}

		// Leaves are the game's JSONData (src/SimpleJSON/jsondata.cs), which lives in the game's assembly.
		static System.Type leafType;

		static JSONNode Leaf(string text)
		{
			if (leafType == null)
				leafType = System.AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("SimpleJSON.JSONData")).First(t => t != null);
			return (JSONNode)System.Activator.CreateInstance(leafType, text);
		}

		static string ParseString(string s, ref int i)
		{
			if (i >= s.Length || s[i] != '"') throw new System.Exception("JSON Parse: string expected at " + i);
			StringBuilder sb = new StringBuilder();
			for (i++; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"') { i++; return sb.ToString(); }
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[++i];
				switch (e)
				{
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
			throw new System.Exception("JSON Parse: unterminated string");
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> mList = new List<JSONNode>();

		public override int Count { get { return mList.Count; } }

		public override JSONNode this[int aIndex]
		{
			// A missing index gives null in this stub, unlike SimpleJSON, which returns a
			// placeholder node that compares equal to null.
			get { return aIndex >= 0 && aIndex < mList.Count ? mList[aIndex] : null; }
			set { if (aIndex >= 0 && aIndex < mList.Count) mList[aIndex] = value; else mList.Add(value); }
		}

		public override void Add(string aKey, JSONNode aItem) { mList.Add(aItem); }

		public override string ToString()
		{
			return "[" + string.Join(", ", mList.Select(n => n == null ? "null" : n.ToString())) + "]";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Array);
			aWriter.Write(mList.Count);
			foreach (JSONNode n in mList) n.Serialize(aWriter);
		}
	}

	public class JSONClass : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> mItems = new List<KeyValuePair<string, JSONNode>>();

		public override int Count { get { return mItems.Count; } }

		public override JSONNode this[int aIndex]
		{
			get { return aIndex >= 0 && aIndex < mItems.Count ? mItems[aIndex].Value : null; }
			set { if (aIndex >= 0 && aIndex < mItems.Count) mItems[aIndex] = new KeyValuePair<string, JSONNode>(mItems[aIndex].Key, value); }
		}

		public override JSONNode this[string aKey]
		{
			// A missing key likewise gives null, so a chained lookup such as node["a"]["b"] throws
			// here where SimpleJSON's placeholder node would not.
			get { int i = mItems.FindIndex(kv => kv.Key == aKey); return i < 0 ? null : mItems[i].Value; }
			set { Add(aKey, value); }
		}

		// A key that is already there gets the new node; items without a key are appended.
		public override void Add(string aKey, JSONNode aItem)
		{
			int i = string.IsNullOrEmpty(aKey) ? -1 : mItems.FindIndex(kv => kv.Key == aKey);
			if (i >= 0) mItems[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			else mItems.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
		}

		public override string ToString()
		{
			return "{" + string.Join(", ", mItems.Select(kv => "\"" + Escape(kv.Key) + "\":" + (kv.Value == null ? "null" : kv.Value.ToString()))) + "}";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(mItems.Count);
			foreach (KeyValuePair<string, JSONNode> kv in mItems)
			{
				aWriter.Write(kv.Key);
				kv.Value.Serialize(aWriter);
			}
		}
	}
}
