/*
 * Registers tutorial speech bubbles and shows or hides them as tutorial event messages arrive.
 * Bubbles come in through AddTutorialComments, are parented to an anchor, hidden, and filed as
 * pausing or non-pausing. Each OnTutorialEvent hides bubbles whose disappear message matches,
 * shows those whose appear message matches, triggers board movements tied to the message, and
 * finally records the message. Showing a pausing bubble pauses the game. EndPause, sent by the
 * bubble's click, undoes that pause.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialCommentManager : MonoBehaviour {


	//0인가 아닌가(기준점) 를 0인경우 말풍선이 오른쪽에,아닌 경우 왼쪽에 뜸
	public TweenAlpha commentbackground;
	public enum BasePosition {
		CENTER,
		LEFT
	}
	public BasePosition basePosition;
	public GameObject ancL;
	public GameObject ancC;
	public List<GameObject>	TutorialComments	= new List<GameObject>();
	public List<GameObject>	TutorialCommentsPause	= new List<GameObject>();
	/// <summary>
	/// Every event received so far, in order and with duplicates. A bubble with a subMsg appears
	/// only if that message is already stored here.
	/// </summary>
	private List<string>	submsglist = new List<string>();
		
	// Use this for initialization
	void Start () {
		commentbackground.Play (false);
	}
	
	public void OnTutorialEvent(string msg)
	{
		DisappearTutorialComments( msg );
		AppearTutorialComments( msg );
		CellMovement(msg);
		// The message is recorded after the appear step, so an event cannot satisfy its own subMsg
		// gate.
		submsglist.Add(msg);
	}

	public void AddTutorialComments(object[] objs)
	{
		// Expects a GameObject, a "yes" or "no" string, and a boxed int for BasePosition. The
		// object array lets SendMessage carry three values as its one argument.
		GameObject tutorialObj = (GameObject)objs[0];
		string	pause = (string)objs[1];
		BasePosition basePosition = (BasePosition)(int)objs [2];

		if(basePosition == BasePosition.LEFT){
			tutorialObj.transform.parent	= ancL.transform;
			tutorialObj.transform.localScale = new Vector3 (1.6f,1.6f,1.6f);
		}
		else {
			tutorialObj.transform.parent	= ancC.transform;
			tutorialObj.transform.localScale = new Vector3 (1.6f,1.6f,1.6f);
		}

		// A pause value other than "no" or "yes" leaves the object parented and hidden but in
		// neither list, so no event can show it.
		if(pause == "no"){
			TutorialComments.Add( tutorialObj );
		}
		else if(pause == "yes"){
			TutorialCommentsPause.Add( tutorialObj );
		}

		if(tutorialObj.activeSelf == true) {
			tutorialObj.SetActive( false );
		}
	}
	
	public void ClearTutorialComments()
	{
		foreach( GameObject comment in TutorialComments ) {
			if(comment.activeSelf == true) {
				comment.SetActive( false );
			}
		}
	}
	
	public void DisappearTutorialComments( string msg )
	{
		List<GameObject> toBeRemoved = new List<GameObject>();

		// "gameover" hides every non-pausing bubble without removing any, so later appear messages
		// can show them again. Pausing bubbles are left untouched.
		if (msg == "gameover"){
			foreach (GameObject comment in TutorialComments){
				comment.SetActive( false );
			}
		}
		else {
			foreach (GameObject comment in TutorialComments){
				if( comment.GetComponent<TutorialComment>().disappearMsg == msg ){
					comment.SetActive (false);
					toBeRemoved.Add( comment );
				}
			}
			
			// Removal is deferred because changing a list inside its own foreach throws.
			foreach (GameObject comment in toBeRemoved){
				TutorialComments.Remove( comment );
			}
		}
	}
	
	public void AppearTutorialComments( string msg )
	{
		foreach( GameObject comment in TutorialComments ) {
			// Bubbles that are already showing are skipped. Removed bubbles are gone from the list
			// for good.
			if(comment.activeSelf == false &&
			   comment.GetComponent<TutorialComment>().appearMsg == msg ) {
				
				if( comment.GetComponent<TutorialComment>().subMsg == string.Empty ) {
					comment.SetActive( true );
				}
				else {
					foreach( string arrivedMsg in submsglist ) {
						if( comment.GetComponent<TutorialComment>().subMsg == arrivedMsg ) {
							comment.SetActive( true );
						}
					}
				}
			}
		}
		
		foreach( GameObject commentpause in TutorialCommentsPause ) {
			// Destroyed pausing bubbles stay in the list and compare equal to null, so they are
			// skipped.
			if( commentpause != null &&
			   commentpause.activeSelf == false &&
			   commentpause.GetComponent<TutorialComment>().appearMsg == msg ) {
				if( commentpause.GetComponent<TutorialComment>().subMsg == string.Empty )
				{
					// These three steps open the pause state on GameManager and Pause and fade the
					// background in. EndPause reverses all three.
					GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
					GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", true);
					commentbackground.Play (true);
					commentpause.SetActive( true );
				}
				else {
					foreach( string arrivedMsg in submsglist ) {
						// As above, the bubble opens only if its subMsg arrived in an earlier event.
						if( commentpause.GetComponent<TutorialComment>().subMsg == arrivedMsg ) {
							GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", true);
							GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", true);
							commentbackground.Play (true);
							commentpause.SetActive( true );
						}
					}
				}
			}
		}
	}

	void EndPause()	{
		commentbackground.Play (false);
		GameObject.FindGameObjectWithTag("GameManager").SendMessage("ShowPauseMenu", false);
		GameObject.FindGameObjectWithTag("Pause").SendMessage("onTutorial", false);
	}

	void CellMovement(string msg){
		// Only movements of type MESSAGE receive OnPlay. Any other movements returned for the
		// message are ignored.
		List<Movement> movements = GameObject.FindGameObjectWithTag ("GameBoard").GetComponent<GameBoard> ().GetMovementsByMsg (msg);
		foreach (Movement movement in movements) {
			if(movement != null && movement.type == Movement.Type.MESSAGE){
				movement.SendMessage("OnPlay", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
