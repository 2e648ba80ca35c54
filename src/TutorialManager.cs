/*
 * Relays each tutorial event and shows or hides registered tutorial objects by message. Every
 * event goes first to the comment and loader objects, then hides tutorials whose disappear message
 * matches and shows those whose appear message matches, before being recorded. Objects added
 * through AddTutorial are parented here and start hidden. A subMsg holds a tutorial back until
 * that message has arrived in an earlier event.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour {

	public	GameObject				comment;
	public	GameObject				loader;
	public	List<GameObject>		tutorials	= new List<GameObject>();
	private List<string>			submsglist = new List<string>();
	
	public void OnTutorialEvent(string msg)
	{
		// SendMessage runs these handlers immediately, so the comment and loader react before this
		// manager's tutorials change.
		comment.SendMessage("OnTutorialEvent", msg);
		loader.SendMessage("OnTutorialEvent", msg);
		
		DisappearTutorials( msg );
		AppearTutorials( msg );
		// The message is recorded last, so a subMsg gate sees only earlier events.
		submsglist.Add(msg);
	}
	
	public void AddTutorial(GameObject tutorialObj)
	{
		tutorialObj.transform.parent	= gameObject.transform;
		tutorials.Add( tutorialObj );

		if(tutorialObj.activeSelf == true) {
			tutorialObj.SetActive( false );
		}
	}
	
	public void ClearTutorials()
	{
		foreach( GameObject tutorial in tutorials ) {
			if(tutorial.activeSelf == true) {
				tutorial.SetActive( false );
			}
		}
	}
	
	public void DisappearTutorials( string msg )
	{
		List<GameObject> toBeRemoved = new List<GameObject>();
		// "gameover" hides all tutorials without removing them.
		if (msg == "gameover"){
			foreach (GameObject tutorial in tutorials){
				tutorial.SetActive( false );
			}
		}
		else {
			foreach (GameObject tutorial in tutorials){
				if( tutorial.GetComponent<Tutorial>().disappearMsg == msg ){
					tutorial.SetActive (false);
					toBeRemoved.Add( tutorial );
				}
			}
			
			foreach (GameObject tutorial in toBeRemoved){
				tutorials.Remove( tutorial );
			}
		}
	}
	
	public void AppearTutorials( string msg )
	{
		foreach( GameObject tutorial in tutorials ) {
			// Tutorials that are already active are not skipped, so a matching message replays
			// them. OnPlay is sent with the default option, which requires a receiver.
			if( tutorial.GetComponent<Tutorial>().appearMsg == msg ) {
				if(tutorial.GetComponent<Tutorial>().subMsg == string.Empty) {
					tutorial.SetActive( true );
					tutorial.SendMessage("OnPlay");
				}
				else {
					foreach( string arrivedMsg in submsglist ) {
						if(tutorial.GetComponent<Tutorial>().subMsg == arrivedMsg) {
							tutorial.SetActive( true );
							tutorial.SendMessage("OnPlay");
						}
					}
				}
			}
		}
	}
}
