/*
 * Closes a popup in two steps. CloseClick plays the scale, position and alpha tweens in reverse
 * and messages ClosePopup, which after 0.7 s tells the message object to Close and destroys the
 * parent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class newDialog_Close : MonoBehaviour
{
    public TweenScale panel;
    public TweenPosition panelpos;
    public TweenAlpha background;
    public GameObject parent;
    public GameObject message;

    public void CloseClick()
    {
        gameObject.SendMessage("ClosePopup");

        if (panel != null)
        {
            panel.Play(false);
        }

        if (panelpos != null)
        {
            panelpos.Play(false);
        }

        if (background != null)
        {
            background.Play(false);
        }
    }

    IEnumerator ClosePopup()
    {
        // Gives the reversed tweens time to run before the parent is destroyed.
        yield return new WaitForSeconds(0.7f);

        if (message != null)
        {
            message.SendMessage("Close");
        }

        Destroy(parent);
    }
}
