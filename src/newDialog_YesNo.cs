/*
 * Yes/no dialog whose button handlers each run their action from SetAction once, clear it, fade
 * the background out and close.
 */
using UnityEngine;
using System;

public class newDialog_YesNo : WindowView {
	[HideInInspector]
	public GameObject receiver;

	[HideInInspector]
	public string yesFunctionName;
	[HideInInspector]
	public string yesFunctionOption=string.Empty;
	[HideInInspector]
	public string noFunctionName;

	public UILabel message;
	public TweenAlpha back;

	private string _text;
	public string text
	{
		get{
			return _text;
		}
		set{
			_text = value;
			
			message.text=value;
		}
	}

	Action yesAction;
	Action noAction;
	Action showAction;

	/// <summary>
	/// showAction runs on every enable and is never cleared, so it repeats each time the dialog is
	/// shown. It runs only if SetAction was called before enabling.
	/// </summary>
	void OnEnable(){

		if(showAction!=null)
		{
			showAction();
		}
		back.Play(true);
	}
	public void SetAction(Action yesAction,Action noAction,Action showAction)
	{
		this.yesAction=yesAction;
		this.noAction=noAction;
		this.showAction=showAction;
	}
	public void NoFunction(){

		if(noAction!=null)
		{
			noAction();
			noAction=null;
		}

		back.Play(false);

		Close();
	}

	public void YesFunction(){
		if(yesAction!=null)
		{
			yesAction();
			yesAction=null;
		}

		back.Play(false);
		Close();
	}

	public string localText{
		set{
			message.text=Localization.Get(value);
		}
	}
}
