/*
 * Lets each animation event fire the next entry in am through SendMessage, so every entry fires at
 * most once, in array order.
 */
using UnityEngine;

[System.Serializable]
public class AnimationMessage {
	public GameObject target;
	public string functionName;
}

public class AnimationFuction : MonoBehaviour {
	public AnimationMessage[] am;
	
	private int next = 0;

	void AnimationMessageEvent() {
		if(am != null && next < am.Length) {
			am[next].target.SendMessage(am[next].functionName, SendMessageOptions.DontRequireReceiver);
			next++;
		}
	}
	
}
