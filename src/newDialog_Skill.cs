/*
 * Skill guide panel that, on each enable, fills four skill titles and descriptions from
 * MyLocalization and shows lock overlays for skills not yet confirmed in saved preferences.
 * OnEnable fetches the localization instance and the font before SetLabel uses them.
 */
using UnityEngine;

public class newDialog_Skill : MonoBehaviour {

	public UILabel skill1Message;
	public UILabel skill2Message;
	public UILabel skill3Message;
	public UILabel skill4Message;

	public UILabel skill1Title;
	public UILabel skill2Title;
	public UILabel skill3Title;
	public UILabel skill4Title;


	public GameObject Lock2;
	public GameObject Lock3;
	public GameObject Lock4;
	public GameObject New1;
	public GameObject New2;
	public GameObject New3;
	public GameObject New4;

	UIFont font;
	MyLocalization localization;

	void OnEnable()
	{
		localization=MyLocalization.Instance;
		font=MyLocalization.uifont;
		Set();
		SetLabel();
	}
	/// <summary>
	/// Each text has literal \n sequences turned into line breaks. The localized bitmap font is
	/// applied to the four messages only, not to the titles.
	/// </summary>
	void SetLabel()
	{
		TextData message1 = null;
		TextData message2 = null;
		TextData message3 = null;
		TextData message4 = null;
		
		TextData title1 = null;
		TextData title2 = null;
		TextData title3 = null;
		TextData title4 = null;
		
		message1=localization.Get("Skill_Tutorial_Popup_01");
		message2=localization.Get("Skill_Tutorial_Popup_02");
		message3=localization.Get("Skill_Tutorial_Popup_03");
		message4=localization.Get("Skill_Tutorial_Popup_04");
		
		skill1Message.text=message1.text.Replace("\\n","\n");
		skill2Message.text=message2.text.Replace("\\n","\n");
		skill3Message.text=message3.text.Replace("\\n","\n");
		skill4Message.text=message4.text.Replace("\\n","\n");
		
		skill1Message.bitmapFont=font;
		skill2Message.bitmapFont=font;
		skill3Message.bitmapFont=font;
		skill4Message.bitmapFont=font;
		
		title1=localization.Get("Skill_Tutorial_Title_01");
		title2=localization.Get("Skill_Tutorial_Title_02");
		title3=localization.Get("Skill_Tutorial_Title_03");
		title4=localization.Get("Skill_Tutorial_Title_04");
		
		skill1Title.text=title1.text.Replace("\\n","\n");
		skill2Title.text=title2.text.Replace("\\n","\n");
		skill3Title.text=title3.text.Replace("\\n","\n");
		skill4Title.text=title4.text.Replace("\\n","\n");
	}
	/// <summary>
	/// All locks and New markers are hidden first, then the first unconfirmed key decides the
	/// locks. Without Chlory_15, skills 2 to 4 are locked; with 15 but not 30, skills 3 and 4; with
	/// 30 but not 45, skill 4; with all three, none. The New markers stay hidden.
	/// </summary>
	void Set()
	{
		Lock2.SetActive (false);
		Lock3.SetActive (false);
		Lock4.SetActive (false);
		New1.SetActive (false);
		New2.SetActive (false);
		New3.SetActive (false);
		New4.SetActive (false);
		if (!PreferencesManager.GetSkillConfirm ("Chlory_" + 15)) {
			Lock2.SetActive (true);
			Lock3.SetActive (true);
			Lock4.SetActive (true);
		} else if (!PreferencesManager.GetSkillConfirm ("Chlory_" + 30)) {
			Lock3.SetActive (true);
			Lock4.SetActive (true);
		} else if (!PreferencesManager.GetSkillConfirm ("Chlory_" + 45)) {
			Lock4.SetActive (true);
		}



	}
}
