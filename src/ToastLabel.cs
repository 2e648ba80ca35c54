/*
 * Puts the localized text for key, and the shared font, on this object's UILabel. Awake fetches
 * the localization instance before its first RefreshText, which SetKey repeats.
 */
using UnityEngine;

public class ToastLabel : MonoBehaviour {

    UILabel ToastMsg;
    public string key;
    MyLocalization localization;
    UIFont font;

	void Awake () {
	    localization = Singleton<MyLocalization>.Instance;
	    font = MyLocalization.uifont;
	    RefreshText();
	}
	void SetKey(string key)
	{
		this.key = key;
		RefreshText();
	}
	
	public void RefreshText()
	{
		if(ToastMsg == null)
			ToastMsg = gameObject.GetComponent<UILabel>();

        TextData textdata = localization.Get(key);
        if (textdata != null)
        {
            // Stored text writes line breaks as a literal backslash-n, which becomes a real
            // newline here.
            ToastMsg.text = textdata.text.Replace("\\n", "\n");
            ToastMsg.bitmapFont = font;
        }
	}
	
	string GetLocalText()
	{
	    return localization.Get(key).text;
	}
	void SetText(string text)
	{
	    ToastMsg.text = text;
	}
	void SetLocalFont(Font font)
	{

	}
}
