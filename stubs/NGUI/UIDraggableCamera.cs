// Stand-in for NGUI's UIDraggableCamera: a touch pressed and dragged across the screen moves the camera the other way
// (screen pixels times scale, in the camera's local units), and the camera's view, the screen at that scale, stays
// within the widgets under rootForBounds.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;

	Vector3 mLastPos;

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			mLastPos = Input.mousePosition;
		else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
		{
			Drag(Input.mousePosition - mLastPos);
			mLastPos = Input.mousePosition;
		}
	}

	public void Drag(Vector2 delta)
	{
		Vector3 p = transform.localPosition - new Vector3(delta.x * scale.x, delta.y * scale.y, 0f);
		transform.localPosition = rootForBounds != null ? Constrain(p) : p;
	}

	// Bounds of the widgets, in the space of the camera's parent; a view wider than them stays on their centre.
	Vector3 Constrain(Vector3 p)
	{
		UIWidget[] widgets = rootForBounds.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return p;
		float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
		foreach (UIWidget w in widgets)
		{
			Vector3 c = transform.parent != null ? transform.parent.InverseTransformPoint(w.transform.position) : w.transform.position;
			minX = Mathf.Min(minX, c.x - w.width / 2f);
			maxX = Mathf.Max(maxX, c.x + w.width / 2f);
			minY = Mathf.Min(minY, c.y - w.height / 2f);
			maxY = Mathf.Max(maxY, c.y + w.height / 2f);
		}
		p.x = Within(p.x, minX, maxX, Screen.width * scale.x / 2f);
		p.y = Within(p.y, minY, maxY, Screen.height * scale.y / 2f);
		return p;
	}

	static float Within(float v, float min, float max, float half)
	{
		return max - min <= 2f * half ? (min + max) / 2f : Mathf.Clamp(v, min + half, max - half);
	}
}
