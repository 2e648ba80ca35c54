using UnityEngine;

public static class Utils {
	/// <summary>
	/// The first descendant with that name, searched depth-first, inactive ones included; null if
	/// there is none.
	/// </summary>
	public static GameObject getChildObj(GameObject parent, string name) {
		foreach (Transform child in parent.transform) {
			if (child.name == name)
				return child.gameObject;
			GameObject found = getChildObj(child.gameObject, name);
			if (found != null)
				return found;
		}
		return null;
	}

	/// <summary>
	/// The parent object, or null for a root object.
	/// </summary>
	public static GameObject getParentObj(GameObject child) {
		Transform parent = child.transform.parent;
		return parent != null ? parent.gameObject : null;
	}

	/// <summary>
	/// Formats a time in hundredths of a second as minutes, seconds and hundredths: 6512 gives
	/// "01:05.12".
	/// </summary>
	public static string TimeToString(int time) {
		int minutes = time / 6000;
		int seconds = (time / 100) % 60;
		int hundredths = time % 100;
		return string.Format("{0:00}:{1:00}.{2:00}", minutes, seconds, hundredths);
	}

	public static Vector2 vector3to2(Vector3 v) {
		return new Vector2(v.x, v.y);
	}

	public static Vector3 vector2to3(Vector2 v, float z) {
		return new Vector3(v.x, v.y, z);
	}

	/// <summary>
	/// Shows or hides a UI object. With tween, an object that has a TweenActiveAnimation plays its
	/// active animation, or its inactive one and is hidden when it ends; otherwise it is switched
	/// at once.
	/// </summary>
	public static void UIActive(GameObject go, bool active, bool tween) {
		TweenActiveAnimation anim = go.GetComponent<TweenActiveAnimation>();
		if (tween && anim != null && (active || go.activeSelf)) {
			if (active) {
				go.SetActive(true);
				anim.SetActive(TweenActiveAnimation.States.FORWARD, false, false);
			} else {
				anim.SetActive(TweenActiveAnimation.States.BACKWARD, true, false);
			}
		} else {
			go.SetActive(active);
		}
	}
}
