/*
 * Plays the clear clip through AudioManager when SoundClear runs, if one is set.
 */
using UnityEngine;

public class SoundC : MonoBehaviour {

    public AudioClip soundclear;

	void SoundClear () {
        if (soundclear != null)
        {
            AudioManager.instance.PlayEffect(soundclear);
        }
	}
}
