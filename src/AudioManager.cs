using UnityEngine;

/// <summary>
/// Plays the sound effects through one AudioSource on this object (tag AudioManager); the on/off
/// choice is saved and read back at start.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager instance = null;

	public AudioSource source;
	bool effectOn = true;

	void Awake() {
		instance = this;
		if(source == null) {
			source = GetComponent<AudioSource>();
		}
		if(source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		effectOn = PreferencesManager.GetSoundEffect();
	}

	public void PlayEffect(AudioClip clip) {
		// A missing clip or switched-off effects play nothing.
		if(clip == null || !effectOn) {
			return;
		}
		source.PlayOneShot(clip);
	}

	public void SetEffect(bool on) {
		effectOn = on;
		if(!on) {
			StopAudio();
		}
		PreferencesManager.SetSoundEffect(on);
	}

	/// <summary>
	/// Cuts whatever effect or voice is still sounding.
	/// </summary>
	public void StopAudio() {
		source.Stop();
	}
}
