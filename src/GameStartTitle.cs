/*
 * Shows a localized title string on a UILabel and plays the title animation. Awake caches the
 * shared localization font and fills the label. SetKey swaps the lookup key and refreshes the
 * label. EndTitleAni sends EndTitleAnimation back to parentObj.
 */
using UnityEngine;

public class GameStartTitle : MonoBehaviour {
	public GameObject parentObj;
	public UILabel message;
	public string key;
	private MyLocalization local;
	
	UIFont font;
		
	void Awake() {

		// The font is cached before the first refresh, which applies it to message.bitmapFont.
		font = MyLocalization.uifont;
		RefreshText();

	}
	
	void SetKey(string key) {

		this.key = key;
		RefreshText();
	}
	
	public void  RefreshText () {

		if(local == null) {
            // The localization singleton is fetched lazily on the first refresh and then reused.
            local = Singleton<MyLocalization>.Instance;
        }

		TextData data = local.Get(key);
		
		if(data != null) {

			message.bitmapFont = font;
			// Escaped \n sequences in the stored text become real line breaks.
			message.text = data.text.Replace("\\n", "\n");
			
			gameObject.SendMessage("InvalidateColor", SendMessageOptions.DontRequireReceiver);
        }
			
	}

	string GetLocalText() {
		return local.Get(key).text;
	}

	void SetText(string text) {
		message.text = text;
	}


	void SetLocalFont(Font font) {
	}
	
	void DoAni() {

		GetComponent<Animation>().Play("GameTitleAnimation");
		
	}
	
	void EndTitleAni() {

		parentObj.SendMessage("EndTitleAnimation");
	}

}
