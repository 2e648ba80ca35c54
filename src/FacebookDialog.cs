/*
 * Posts a feed story with the dialog's localized text through FacebookManager and runs a one-shot
 * action when the post result returns. The submit flag is reset on each enable and lets one click
 * send. The dialog closes right after sending, without waiting for the result.
 */
using System;
using Facebook.Unity;
using UnityEngine;

public class FacebookDialog : WindowView
{
    public UILabel textLabel;
    private bool submitClicked;
    private Action completeAction;

    void OnEnable()
    {
        submitClicked = false;
        textLabel.text = Localization.Get("Facebook Default Msg");
    }

    public void SetDelegate(Action action)
    {
        this.completeAction = action;
    }

    public void OnSubmit()
    {
        if (!submitClicked)
        {
            submitClicked = true;
            FacebookManager.ImmediatelyFeed("https://www.facebook.com/ExampleGamePage/?fref=ts", "Chlory", "Chlory", "Chlory", textLabel.text, OnComplete);
            Close();
        }
    }

    private void OnComplete(IGraphResult result)
    {
        Debug.Log(result.RawResult);
        if (completeAction != null)
        {
            completeAction();
            completeAction = null;
        }
    }
}
