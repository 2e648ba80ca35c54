using UnityEngine;

/// <summary>
/// Tutorial panel listing the four skills, with locks and "new" badges set from stored unlock
/// flags.
/// </summary>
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
	MyLocalization local;

	void OnEnable()
	{
		// Both are read on every enable, so a language change shows the next time the panel opens.
		local=MyLocalization.Instance;
		font=MyLocalization.uifont;
		Set();
		SetLabel();
	}
	void SetLabel()
	{
		TextData t1 = null;
		TextData t2 = null;
		TextData t3 = null;
		TextData t4 = null;
		
		TextData tt1 = null;
		TextData tt2 = null;
		TextData tt3 = null;
		TextData tt4 = null;
		
		// Every key must exist in MyLocalization; a missing entry leaves a null TextData and the
		// line below throws.
		t1=local.Get("Skill_Tutorial_Popup_01");
		t2=local.Get("Skill_Tutorial_Popup_02");
		t3=local.Get("Skill_Tutorial_Popup_03");
		t4=local.Get("Skill_Tutorial_Popup_04");
		
		skill1Message.text=t1.text.Replace("\\n","\n");
		skill2Message.text=t2.text.Replace("\\n","\n");
		skill3Message.text=t3.text.Replace("\\n","\n");
		skill4Message.text=t4.text.Replace("\\n","\n");
		
		// Only the message labels get the localized font; the title labels keep their own.
		skill1Message.bitmapFont=font;
		skill2Message.bitmapFont=font;
		skill3Message.bitmapFont=font;
		skill4Message.bitmapFont=font;
		
		tt1=local.Get("Skill_Tutorial_Title_01");
		tt2=local.Get("Skill_Tutorial_Title_02");
		tt3=local.Get("Skill_Tutorial_Title_03");
		tt4=local.Get("Skill_Tutorial_Title_04");
		
		skill1Title.text=tt1.text.Replace("\\n","\n");
		skill2Title.text=tt2.text.Replace("\\n","\n");
		skill3Title.text=tt3.text.Replace("\\n","\n");
		skill4Title.text=tt4.text.Replace("\\n","\n");
	}
	void Set()
	{
		// Everything is hidden first, so only the branch below decides what is shown.
		Lock2.SetActive (false);
		Lock3.SetActive (false);
		Lock4.SetActive (false);
		New1.SetActive (false);
		New2.SetActive (false);
		New3.SetActive (false);
		New4.SetActive (false);
		// The checks run in order, 15 then 30 then 45, so the first flag not yet set locks its
		// skill and every later one. With only "Chlory_15" set, Lock3 and Lock4 show.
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
