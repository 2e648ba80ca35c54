// Prints what the screen shows as text: the scene, each active label, sprite, button and slider in view, and on a board
// each cell and tentacle.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class TextScreen
{
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("scene: " + Engine.loadedScene);
		foreach (GameObject root in Engine.Roots())
			Walk(root.transform, sb);
		sb.AppendLine("end");
		return sb.ToString();
	}

	static void Walk(Transform t, StringBuilder sb)
	{
		GameObject go = t.gameObject;
		// An inactive or out-of-view object returns before its children are visited, so its whole
		// subtree is left out, even children that lie inside the view.
		if (!go.activeSelf || !InView(go)) return;
		UIPanel panel = go.GetComponent<UIPanel>();
		// A panel with alpha below 0.01 prunes its subtree the same way; a panel faded to 0.005
		// prints nothing beneath it.
		if (panel != null && panel.alpha < 0.01f) return;
		string name = go.name;
		UILabel label = go.GetComponent<UILabel>();
		// Newlines become " / " so each entry stays on one line: "Hello\nWorld" prints "Hello /
		// World".
		if (label != null && label.enabled && !string.IsNullOrEmpty(label.text))
			sb.AppendLine("  label " + name + ": " + label.text.Replace("\n", " / "));
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
			sb.AppendLine("  sprite " + name + ": " + sprite.spriteName);
		UIButton button = go.GetComponent<UIButton>();
		// A button is listed even when it can't be pressed; "(disabled)" appears if either
		// isEnabled or the component's enabled flag is false.
		if (button != null)
			sb.AppendLine("  button " + name + (button.isEnabled && button.enabled ? "" : " (disabled)"));
		UISlider slider = go.GetComponent<UISlider>();
		// The value keeps at most two decimals in invariant culture: 0.5 prints "0.5", 0.333
		// prints "0.33".
		if (slider != null && slider.enabled)
			sb.AppendLine("  slider " + name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		GUITexture image = go.GetComponent<GUITexture>();
		if (image != null && image.enabled && image.texture != null)
			sb.AppendLine("  image " + name + ": " + image.texture.name);
		CellBase cell = go.GetComponent<CellBase>();
		if (cell != null)
			sb.AppendLine("  cell " + name + ": " + cell.tribe + " seeds " + cell.seed + " at " + Pos(cell.transform.position));
		if (go.GetComponent<Wall>() != null)
			sb.AppendLine("  wall " + name + " at " + Pos(go.transform.position));
		SwitchButton switchButton = go.GetComponent<SwitchButton>();
		if (switchButton != null)
			sb.AppendLine("  switch " + name + (switchButton.linekdCount > 0 ? " (on)" : "") + " at " + Pos(go.transform.position));
		Tentacler tentacle = go.GetComponent<Tentacler>();
		// A tentacle is printed only with a parent cell and a state other than NONE; a missing
		// target prints "?".
		if (tentacle != null && tentacle.parentCell != null && tentacle.state != Tentacler.State.NONE)
			sb.AppendLine("  tentacle " + tentacle.parentCell.name + " at " + Pos(tentacle.parentCell.transform.position) + " -> "
				+ (tentacle.targetLinkHole != null ? tentacle.targetLinkHole.name + " at " + Pos(tentacle.targetLinkHole.transform.position) : "?")
				+ ": " + tentacle.state);
		// Children come after the object's own lines, so the output is depth-first pre-order.
		foreach (Transform c in t)
			Walk(c, sb);
	}

	/// <summary>Whether the object lies within the main camera's view: what a clip or a script moved out of it is neither
	/// seen nor tapped.</summary>
	public static bool InView(GameObject go)
	{
		Camera cam = Camera.main;
		// Without a main camera every object counts as in view.
		if (cam == null) return true;
		Vector3 v = cam.WorldToViewportPoint(go.transform.position);
		// Only the transform's position is tested, with a 0.01 viewport margin: x = 1.005 still
		// counts as in view, 1.02 does not.
		return v.x > -0.01f && v.x < 1.01f && v.y > -0.01f && v.y < 1.01f;
	}

	static string Pos(Vector3 p)
	{
		// z is dropped: (1.256, -3, 0) gives "1.26,-3".
		return p.x.ToString("0.##", CultureInfo.InvariantCulture) + "," + p.y.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
