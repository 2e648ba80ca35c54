/*
 * Pages through a set of tutorial panels with wrap-around. Start scales the dialog in, hides every
 * panel and shows panel 0 with its first animation. The before and next handlers hide the current
 * panel, move the index, update the buttons, then start PlayAni, which shows the new panel and
 * plays its first animation after a delay. EndTutorial0 and EndTutorial1 restart the first
 * animation on panels 0 and 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewTutorial {
	public GameObject		TutorialPanel;
	public GameObject		firstAniObj;
	public string			AniName;
	public GameObject[] 	aniObjs;
}
public class newTutorialDialog : MonoBehaviour {

	public GameObject		receiver;
	public GameObject			btnnext;
	public GameObject			btnbefore;
	
	public TweenScale			uitween;
	public NewTutorial[]			newTutorials;
	/// <summary>
	/// Moved only by the click handlers, which wrap it, so it stays between 0 and Length - 1.
	/// </summary>
	int						presentTutorialNum = 0;

	// Use this for initialization
	void Start () {
		uitween.Play (true);
		for (int i=0; i<newTutorials.Length; i++) {
			newTutorials[i].TutorialPanel.SetActive(false);
		}
		// Start needs at least one entry. Every panel is hidden first, so only panel 0 shows.
		newTutorials[0].TutorialPanel.SetActive(true);
		newTutorials[0].firstAniObj.GetComponent<Animation>().Play(newTutorials[0].AniName);
		CheckButton (presentTutorialNum);
	}

	void ButtonBeforeClick(){
		newTutorials[presentTutorialNum].TutorialPanel.SetActive(false);
		if (presentTutorialNum == 0) {
			// For example, with 3 panels, before on page 0 goes to 2 and next on page 2 goes to 0.
			presentTutorialNum = newTutorials.Length - 1;
		} else {
			presentTutorialNum--;
		}
		CheckButton (presentTutorialNum);
		// Unity runs an IEnumerator method reached through SendMessage as a coroutine.
		gameObject.SendMessage ("PlayAni", presentTutorialNum);
	}

	void ButtonNextClick(){
		newTutorials[presentTutorialNum].TutorialPanel.SetActive(false);
		if (presentTutorialNum == newTutorials.Length - 1) {
			presentTutorialNum = 0;
		} else {
			presentTutorialNum++;
		}
		CheckButton (presentTutorialNum);
		gameObject.SendMessage ("PlayAni", presentTutorialNum);
	}
	
	void CheckButton(int page){
		// The page-0 test comes first, so with a single panel the next button stays visible.
		if (page == 0) {
			btnbefore.SetActive (false);
			btnnext.SetActive (true);
		} else if (page == (newTutorials.Length - 1)) {
			btnbefore.SetActive (true);
			btnnext.SetActive (false);
		} else {
			btnbefore.SetActive (true);
			btnnext.SetActive (true);
		}
	}

	IEnumerator PlayAni (int page){
		newTutorials[page].TutorialPanel.SetActive(true);
		for(int i=0; i<newTutorials[page].aniObjs.Length; i++){
			newTutorials[page].aniObjs[i].SetActive (false);
		}
		// The panel shows with its animated objects hidden for 0.5 s before the first animation
		// plays.
		yield return new WaitForSeconds (0.5f);
		newTutorials[page].firstAniObj.SetActive(true);
		newTutorials[page].firstAniObj.GetComponent<Animation>().Play(newTutorials[page].AniName);
	}

	void EndTutorial0(){
		// Hides panel 0's animated objects and restarts its first animation.
		for(int i=0; i<newTutorials[0].aniObjs.Length; i++){
			newTutorials[0].aniObjs[i].SetActive (false);
		}
		newTutorials[0].firstAniObj.SetActive(true);
		newTutorials[0].firstAniObj.GetComponent<Animation>().Play(newTutorials[0].AniName);
	}
	void EndTutorial1(){
		for(int i=0; i<newTutorials[1].aniObjs.Length; i++){
			newTutorials[1].aniObjs[i].SetActive (false);
		}
		newTutorials[1].firstAniObj.SetActive(true);
		newTutorials[1].firstAniObj.GetComponent<Animation>().Play(newTutorials[1].AniName);
	}
}
