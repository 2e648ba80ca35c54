using UnityEngine;

/// <summary>
/// Counts a label's number from the value it shows to a new value over a short time.
/// </summary>
public class NewIntAnimation : MonoBehaviour {
	public UILabel label;
	public float duration = 0.5f;

	int from;
	int target;
	float elapsed;
	bool playing;

	void Awake() {
		if(label == null) {
			label = GetComponent<UILabel>();
		}
	}

	public void Play(int value) {
		// Starts from whatever the label shows now; text that is not a number counts from 0.
		if(!int.TryParse(label.text, out from)) {
			from = 0;
		}
		target = value;
		elapsed = 0f;
		playing = true;
		if(duration <= 0f || from == target) {
			Stop();
		}
	}

	/// <summary>
	/// Jumps straight to the target value.
	/// </summary>
	public void Stop() {
		playing = false;
		label.text = target.ToString();
	}

	void Update() {
		if(!playing) {
			return;
		}
		elapsed += Time.deltaTime;
		if(elapsed >= duration) {
			Stop();
		} else {
			label.text = Mathf.RoundToInt(Mathf.Lerp(from, target, elapsed / duration)).ToString();
		}
	}
}
