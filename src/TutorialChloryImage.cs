/*
 * In Awake, sets the UISprite on target, or on this object when no target is assigned, to the
 * "chlory" sprite.
 */
using UnityEngine;

public class TutorialChloryImage : MonoBehaviour {

	UISprite Chlory;
	public GameObject target;

	void Awake(){
		if (target == null){
			target = gameObject;
		}

		Chlory = target.GetComponent<UISprite>();
		Chlory.spriteName = "chlory";
	}
}
