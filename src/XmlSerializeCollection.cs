using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Data tables read once at start-up from XML and kept by name (e.g. "skill" -> SkillDataXml).
/// Get is used from field initialisers, so it only hands back what Load has already read.
/// </summary>
public static class XmlSerializeCollection {
	private static Dictionary<string, object> collection = new Dictionary<string, object>();

	/// <summary>
	/// Deserializes the TextAsset at the Resources path into the type and keeps it under name.
	/// </summary>
	public static void Load(string name, string path, Type type) {
		TextAsset asset = (TextAsset)Resources.Load(path, typeof(TextAsset));
		if (asset == null) {
			Debug.LogError("No data at " + path);
			return;
		}
		XmlSerializer serializer = new XmlSerializer(type);
		collection[name] = serializer.Deserialize(new StringReader(asset.ToString()));
	}

	/// <summary>
	/// Returns null when nothing was loaded under that name.
	/// </summary>
	public static object Get(string name) {
		object data;
		collection.TryGetValue(name, out data);
		return data;
	}
}
