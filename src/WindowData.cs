using System.Collections.Generic;

/// <summary>
/// One entry of the window stack: the scene to load and the values handed to it by key.
/// </summary>
public class WindowData {
	public string level;
	private Dictionary<string, object> values = new Dictionary<string, object>();

	public WindowData(string level) {
		this.level = level;
	}

	/// <summary>
	/// Adding a key again replaces its value, so a reused entry can be pointed at another level.
	/// </summary>
	public void Add(string key, object value) {
		values[key] = value;
	}

	/// <summary>
	/// Returns null for a key that was never added.
	/// </summary>
	public object GetValue(string key) {
		object value;
		values.TryGetValue(key, out value);
		return value;
	}
}
