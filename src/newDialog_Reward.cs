/*
 * Reward popup that shows a skill, sun or coin icon, an "x N" count and a localized message.
 * Refresh fills it from skillindex, rewardnum and msgkey, and OKFunction fades out, runs the
 * one-shot action and closes.
 */
using UnityEngine;
using System;

public class newDialog_Reward : WindowView {

	public UISprite skillicon;
	public UILabel reward;
	public UILabel message;
	public TweenAlpha back;

	[HideInInspector]
	public int skillindex=1;
	[HideInInspector]
	public int rewardnum=1;
	[HideInInspector]
	public string msgkey=string.Empty;

	MyLocalization localization;
	Action okAction;

	void OnEnable()
	{
		back.Play(true);
	}
	public void SetAction(Action okAction)
	{
		this.okAction=okAction;
	}
	public void Refresh()
	{
		this.gameObject.SetActive(false);
		back.Play(true);

		localization=MyLocalization.Instance;
		TextData textData = null;
		if (localization != null)
		{
			 textData=localization.Get(msgkey);
		}

		// Indices outside -1 to 4 keep whatever sprite was set before.
		if(skillindex==1)
		{
			skillicon.spriteName="skill_attack";
		}
		else if(skillindex==2)
		{
			skillicon.spriteName="skill_heal";
		}
		else if(skillindex==3)
		{
			skillicon.spriteName="skill_recycle";
		}
		else if(skillindex==4)
		{
			skillicon.spriteName="skill_conversion";
		}
		else if(skillindex==0)
		{
			skillicon.spriteName="sun";
		}
		else if(skillindex==-1)
		{
			skillicon.spriteName="coin_box";
		}
		reward.text="x "+rewardnum.ToString();

		// Text from MyLocalization wins, with literal \n sequences turned into line breaks;
		// otherwise the key is looked up in Localization.
		if(textData!=null&&!string.IsNullOrEmpty(textData.text))
		{
			message.text=textData.text.Replace("\\n","\n");
		}
		else
		{
			message.text=Localization.Get(msgkey);
		}
	}

	public void OKFunction()
	{
		back.Play(false);
		if(okAction!=null)
		{
			okAction();
			okAction=null;
		}
		Close();
	}

}
