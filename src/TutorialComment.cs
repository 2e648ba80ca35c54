/*
 * Shows one localized tutorial speech bubble. Awake caches the localization, the font and the left
 * anchor of the comment manager. Start fills in the text, moves left-based bubbles, plays an
 * English voice clip if one exists and hides the link button when it is not wanted. A click closes
 * only pausing bubbles: it may end the pause, forwards eventMsg to the TutorialManager, then
 * destroys the bubble.
 */
using UnityEngine;

public class TutorialComment : MonoBehaviour {
	
	public UIButton btn;
	public UISprite background;
	public UILabel commentlabel;

	MyLocalization localization;
	UIFont font;


	//0인가 아닌가(기준점) 를 0인경우 말풍선이 오른쪽에,아닌 경우 왼쪽에 뜸
	
	public enum BasePosition {
		CENTER,
		LEFT
	}
	public string appearMsg;
	public string disappearMsg;
	public string subMsg;
	public string pause;
	public string comment;
	public string eventMsg;
	public string endPause;
	public Vector3 position;
	public BasePosition basePosition;
	public string linkurl;
	public GameObject linkBtn;
	private Vector3 leftAnchorPosition;

	void Awake()
	{
		localization = Singleton<MyLocalization>.Instance;
		font = MyLocalization.uifont;
		
		// Needs an object tagged Comment that carries a TutorialCommentManager when Awake runs.
		// The anchor's world position is read once here.
		leftAnchorPosition = GameObject.FindGameObjectWithTag ("Comment").GetComponent<TutorialCommentManager> ().ancL.transform.position;
	}
	// Use this for initialization
	void Start () {
		TextData textData = localization.Get (comment);
		// Localized text stores line breaks as a backslash followed by n, and these are turned
		// into real newlines.
		commentlabel.text = textData.text.Replace ("\\n","\n");
		commentlabel.bitmapFont = font;

		//배경 위치 조정하기
		if (basePosition == BasePosition.LEFT)
		{
			float aspectRate = (float)Screen.width/(float)Screen.height;
			// For example, anchor x -2, position.x 0 and aspect 1.5 give 1 + 0 - 1.5 - 0.35 =
			// -0.85. Z is forced to 0.
			transform.position = new Vector3(leftAnchorPosition.x * -0.5f + position.x - aspectRate - 0.35f,
			                                 position.y, 0);
		}

		if(localization.GetLanguage() == "English"){
			// The clip is loaded from Resources at Sound/Tutorial/<comment>_en. Music drops to 0.1
			// here and is raised to 0.4 only by a click with endPause set to yes.
			AudioClip voiceClip = (AudioClip)Resources.Load ("Sound/Tutorial/" + comment + "_en",typeof(AudioClip));
			if(voiceClip != null) {
				AudioManager.instance.PlayEffect (voiceClip);
				BGMManager.instance.SetVolume(0.1f);
			}
		}
		
		if (linkBtn != null && linkurl == string.Empty) {
			linkBtn.SetActive (false);
		}
		if (linkBtn != null && localization.GetLanguage() == "Russian")	{
			linkBtn.SetActive (false);
		}
	}

	public void ButtonCommentClick()
	{
		AudioManager.instance.StopAudio ();
		// Clicks do nothing unless pause is "yes" and the pause panel is closed, so non-pausing
		// bubbles are never closed here.
		if (!GameObject.FindGameObjectWithTag("Pause").GetComponent<PausePanel>().PanelOpen &&
		    pause == "yes") {
			if(endPause == "yes") {
				btn.isEnabled = false;
				GameObject.FindGameObjectWithTag("Comment").SendMessage("EndPause");
				BGMManager.instance.SetVolume(0.4f);
			}
			
			
			
			if(eventMsg != string.Empty) {
				// DontRequireReceiver keeps the send silent if the TutorialManager object has no
				// handler.
				GameObject.FindGameObjectWithTag("TutorialManager").SendMessage("OnTutorialEvent", eventMsg, SendMessageOptions.DontRequireReceiver);
			}
			
			btn.isEnabled = false;
			// The manager keeps this object in its pausing list, and after destruction it compares
			// equal to null there.
			Destroy (gameObject);
		}
	}

	public void ButtonLinkClick()
	{
		Application.OpenURL (linkurl);
	}
}
