/*
 * Runs the UI tutorial through a PlayMaker FSM. Awake hides the background. Initialize shows it,
 * stores the UI tutorial preference as true, logs the start and sends the FSM "Init" half a second
 * later. BackClick sends "Next", and FinishTutorial logs the end and hides the background.
 */
using UnityEngine;

public class UITutorial : MonoBehaviour {
	public GameObject background;

	public PlayMakerFSM fsm;

	void Awake(){
		background.SetActive (false);
	}

	public void Initialize(){
		background.SetActive (true);
		RefreshText ();
		PreferencesManager.SetUITutorial (true);
		Analytics.instance.SendEvent ("ETC", "Tutorial", "start", 0);
		// Invoke finds the method by name, so renaming LoadFirst silently drops the delayed Init.
		Invoke ("LoadFirst", 0.5f);
	}

	public void LoadFirst(){
		fsm.SendEvent ("Init");
	}

	void RefreshText(){
	}

	public void BackClick(){
		fsm.SendEvent ("Next");
	}
	
	public void FinishTutorial(){
		Analytics.instance.SendEvent ("ETC", "Tutorial", "End", 0);
		background.SetActive (false);
	}
}
