using UnityEngine;

public static class MyTools {
	/// <summary>
	/// The component on the object itself or on its nearest parent that has one; null if none.
	/// </summary>
	public static T FindInParents<T>(GameObject go) where T : Component {
		if (go == null)
			return null;
		Transform t = go.transform;
		while (t != null) {
			T comp = t.gameObject.GetComponent<T>();
			if (comp != null)
				return comp;
			t = t.parent;
		}
		return null;
	}
}
