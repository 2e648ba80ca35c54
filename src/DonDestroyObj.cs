/*
 * Keeps this game object alive across scene loads, starting from Awake.
 */
using UnityEngine;

public class DonDestroyObj : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (this.gameObject);
	}

}
