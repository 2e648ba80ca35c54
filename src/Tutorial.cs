/*
 * Carries the message keys that TutorialManager matches against. On OnTranslate it lowers the
 * point's z by 10 and forwards it as SetTexturePosition.
 */
using UnityEngine;

public class Tutorial : PausibleBehaviour {

	public string appearMsg;
	public string disappearMsg;
	public string subMsg;

	protected override void PausibleUpdate(){
	}

	void OnTranslate(Vector3 center){
		center.z = center.z - 10;
		gameObject.SendMessage("SetTexturePosition", center);
	}
}
