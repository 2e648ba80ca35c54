using UnityEngine;

public class AnimationStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Forces the idle state on start regardless of the controller's default.
		this.gameObject.GetComponent<Animator>().Play("Tentaclers_idle0");
	}
}
