/*
 * Starts Facebook login once per click: loginClick blocks repeats and is reset on enable and by
 * the login callback. Both buttons close the dialog.
 */
using UnityEngine;

public class newDialog_Login : WindowView
{
    private bool loginClick;

    void OnEnable()
    {
        loginClick = false;
    }

    public void Login()
    {
        if (!loginClick)
        {
            loginClick = true;
            Singleton<FacebookManager>.Instance.Login(() => loginClick = false);
            Close();
        }
    }

    public void Later()
    {
        Close();
    }
}
