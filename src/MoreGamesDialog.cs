/*
 * Fades in the backdrop when shown; the button opens a store search page, then closes.
 */
using UnityEngine;

public class MoreGamesDialog : WindowView
{
    public TweenAlpha back;

    void OnEnable()
    {
        back.Play(true);
    }

	public void ShowMoreGame()
	{
		Application.OpenURL("http://play.google.com/store/search?q=pub:Example+Studio");
        Close();
	}
}
