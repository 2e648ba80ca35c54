/*
 * Unlock popup for one skill. Refresh picks the title, description, icon and price label from
 * index, and OKFunction runs the one-shot action, fades the background out and closes.
 */
using UnityEngine;
using System;

public class newDialog_Skillunlock : WindowView {
	[HideInInspector]
	public GameObject receiver;

	public UILabel skillTitle;
	public UILabel skillMessage;
	public UILabel skillprice;
	public UISprite skillicon;
	public TweenAlpha back;
	public AudioClip congratulationS;

	Action okAction;

	[HideInInspector]
	public string okFunctionName=string.Empty;
	[HideInInspector]
	public int index = 2;

	void OnEnable()
	{
		back.Play(true);
	}
	public void SetAction(Action okAction)
	{
		this.okAction=okAction;
	}
	public  void Refresh()
	{
		string title = string.Empty;
		string message = string.Empty;
		// Indices 2, 15, 30 and 45 map to skills 1 to 4; 15, 30 and 45 are the same numbers
		// newDialog_Skill checks for its locks. Only index 2 plays the congratulation clip.
		if(index == 2)
		{
			if(congratulationS!=null)
			{
				AudioManager.instance.PlayEffect(congratulationS);
			}
			title = Localization.Get("Skill_Tutorial_Title_01");
			message = Localization.Get("Skill_Tutorial_Popup_01");
			skillicon.spriteName = "skill_attack";
			skillprice.text = "10";
			
		}else if(index ==15)
		{
			title = Localization.Get("Skill_Tutorial_Title_02");
			message = Localization.Get("Skill_Tutorial_Popup_02");
			skillicon.spriteName = "skill_heal";
			skillprice.text = "35";
			
		}else if(index == 30)
		{
			title = Localization.Get("Skill_Tutorial_Title_03");
			message = Localization.Get("Skill_Tutorial_Popup_03");
			skillicon.spriteName = "skill_recycle";
			skillprice.text = "50";
			
		}else if(index == 45)
		{
			title = Localization.Get("Skill_Tutorial_Title_04");
			message = Localization.Get("Skill_Tutorial_Popup_04");
			skillicon.spriteName = "skill_conversion";
			skillprice.text = "85";
		}
		// Any other index leaves the title and message empty and the icon and price unchanged. The
		// icon is then resized to its native pixel size.
		skillicon.MakePixelPerfect();
		skillTitle.text = title;
		skillMessage.text = message;
	}
	
	public void OKFunction()
	{		
		if(okAction!=null)
		{
			okAction();
			okAction=null;
		}
		back.Play(false);
		Close();
	}
}
