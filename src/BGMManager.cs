using UnityEngine;

/// <summary>
/// Background music on one looping AudioSource (tag BGMManager). Clips are loaded by name from
/// Resources/Sound/BGM ("ch1".."ch7"); the on/off choice is saved and read back at start.
/// </summary>
public class BGMManager : MonoBehaviour {
	public static BGMManager instance = null;

	public AudioSource source;
	public float volume = 0.4f;
	string current = string.Empty;

	void Awake() {
		instance = this;
		if(source == null) {
			source = GetComponent<AudioSource>();
		}
		if(source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		source.loop = true;
		source.volume = volume;
		source.mute = !PreferencesManager.GetBackgroundMusic();
	}

	public void PlayBGM(string name) {
		// The same tune keeps playing instead of restarting.
		if(current == name && source.isPlaying) {
			return;
		}
		AudioClip clip = (AudioClip)Resources.Load("Sound/BGM/" + name, typeof(AudioClip));
		if(clip == null) {
			Debug.LogWarning("No BGM " + name);
			return;
		}
		current = name;
		source.Stop();
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}

	public void SetBGM(bool on) {
		source.mute = !on;
		PreferencesManager.SetBackgroundMusic(on);
	}

	public void SetVolume(float volume) {
		source.volume = volume;
	}
}
