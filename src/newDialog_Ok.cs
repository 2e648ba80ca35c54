/*
 * Modal OK dialog. Enabling it fades the background in, and OKFunction runs the action from
 * SetAction once, clears it, fades the background out and closes the window.
 */
using UnityEngine;
using System;

public class newDialog_Ok : WindowView
{
    [HideInInspector]
    public GameObject receiver;
    [HideInInspector]
    public string OkFunctionName;
    [HideInInspector]
    public string OkFunctionMethodOption;

    public TweenAlpha back;
    public UILabel message;

    private string _text;
    public string text
    {
        get
        {
            return _text;
        }
        set
        {
            _text = value;
            message.text = value;
        }
    }

    Action okAction;

    void OnEnable()
    {
        back.Play(true);
    }
    public void SetAction(Action okAction)
    {
        this.okAction = okAction;
    }
    public void OKFunction()
    {

        if (okAction != null)
        {
            okAction();
            okAction = null;
        }
        back.Play(false);
        Close();
    }

    /// <summary>
    /// Sets only the label from the localization key, so the text property keeps its older stored
    /// value.
    /// </summary>
    public string localText
    {
        set
        {
            message.text = Localization.Get(value);
        }
    }
}
