using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Stack of the windows (scenes) the player went through. The top entry belongs to the loaded
/// scene, whose scripts Peek it for their values. Lives through scene loads.
/// </summary>
public class WindowManager : Singleton<WindowManager> {
	private List<WindowData> stack = new List<WindowData>();

	/// <summary>
	/// Pushes the entry and loads the scene it names; the scene changes at the end of the frame.
	/// </summary>
	public void LoadLevel(WindowData data) {
		Push(data);
		ChangeScene(data.level);
	}

	public void LoadLevel(string level) {
		LoadLevel(new WindowData(level));
	}

	public void Push(WindowData data) {
		stack.Add(data);
	}

	/// <summary>
	/// Returns null when the stack is empty.
	/// </summary>
	public WindowData Peek() {
		if (stack.Count == 0)
			return null;
		return stack[stack.Count - 1];
	}

	public WindowData Pop() {
		WindowData data = Peek();
		if (data != null)
			stack.RemoveAt(stack.Count - 1);
		return data;
	}

	/// <summary>
	/// Drops the lowest entry of that level and everything above it. Callers go back to that
	/// level right after with LoadLevel, which pushes it again, so the stack starts over from it.
	/// </summary>
	public void RemoveBehind(string level) {
		int index = stack.FindIndex(item => item.level == level);
		if (index >= 0)
			stack.RemoveRange(index, stack.Count - index);
	}

	/// <summary>
	/// Tells the objects kept across scenes which scene comes next, then loads it.
	/// </summary>
	void ChangeScene(string levelName) {
		GameObject fade = GameObject.FindGameObjectWithTag("Fade");
		if (fade != null)
			fade.SendMessage("FadeOut", levelName);

		StatusPanel statusPanel = (StatusPanel)FindObjectOfType(typeof(StatusPanel));
		if (statusPanel != null)
			statusPanel.SendMessage("HidePanel", levelName);

		GameObject heartManager = GameObject.FindGameObjectWithTag("HeartManager");
		if (heartManager != null)
			heartManager.SendMessage("RefreshText2", levelName);

		SceneManager.LoadScene(levelName);
	}
}
