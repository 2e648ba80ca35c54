using UnityEngine;

/// <summary>
/// Forces the sprite on target, or on this object if none is set, to "mivolia" on load.
/// </summary>
public class TutorialMivoliaImage : MonoBehaviour {

	UISprite Mivolia;
	public GameObject target;

	void Awake(){
		if (target == null){
			target = gameObject;
		}
		Mivolia = target.GetComponent<UISprite>();
		Mivolia.spriteName = "mivolia";
	}
}
