/*
 * Receives animation events; the restart event is forwarded to the object tagged "Pause".
 */
using UnityEngine;

public class AnimationPause : MonoBehaviour {
	void EndPauseAni() {
	}
	
	void EndRestartAni() {
		GameObject.FindGameObjectWithTag("Pause").SendMessage("EndRestartAni");
	}
}
