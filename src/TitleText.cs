using UnityEngine;

/// <summary>
/// A title-style label (splash title, loading label, menu title) drawn in the current language:
/// RefreshTexture re-applies the localized text of key and the language's font.
/// </summary>
public class TitleText : MonoBehaviour {
	public string key;
	public UILabel label;

	public void RefreshTexture() {
		if (label == null)
			label = gameObject.GetComponent<UILabel>();

		// A key missing from the language file keeps the label as it is.
		TextData data = Singleton<MyLocalization>.Instance.Get(key);
		if (data != null && label != null) {
			label.text = data.text.Replace("\\n", "\n");
			if (MyLocalization.uifont != null)
				label.bitmapFont = MyLocalization.uifont;
		}
	}
}
