/*
 * Builds and shows game dialogs through one serialized Window: each public method creates a named
 * view, configures it and passes it to Show. The object survives scene loads and keeps two views
 * it reuses. One is a progress view, which a coroutine creates once and afterwards only rearms
 * with a new delete time. The other is a shop panel, which stays registered until
 * DisabledShopPopup clears it. Every other dialog is created anew on each call.
 */
using UnityEngine;
using System.Collections;

public class DialogManager : Singleton<DialogManager> {

	[SerializeField] Window dialogWindow;

	/// <summary>
	/// While set, this blocks ShowShopPopup from opening a second shop; only DisabledShopPopup
	/// clears it.
	/// </summary>
	private ShopPanel shopPanel;
	/// <summary>
	/// Holds the live progress view; CloseProgress nulls it so the next ShowProgress builds a fresh
	/// one.
	/// </summary>
	private WindowView progress;

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}

	/// <summary>
	/// With no view yet, creates one, sets its dim from onOff, and gives its DestroyObject the
	/// window container as pool and deleteTime as dTime. An existing view instead has its
	/// DestroyObject reset with the new dTime, and onOff is ignored.
	/// </summary>
	public IEnumerator ProgressCoroutine(bool onOff, float deleteTime)
	{
		if (progress == null)
		{
			progress = dialogWindow.Create<WindowView>("Progress");
			if(progress != null)
			{
				if(progress.dim != null)
				{
					progress.dim.gameObject.SetActive(onOff);
				}
                DestroyObject destroyObject = progress.transform.GetComponent<DestroyObject>();
                destroyObject.pool = dialogWindow.container;
                destroyObject.dTime = deleteTime;
			}
			dialogWindow.Show(progress , true);
			// If Create returned no view, the coroutine stops here.
			if (progress == null)
			{
				yield break;
			}
		}
		else if(progress != null)
		{
			DestroyObject destroyObject = progress.transform.GetComponent<DestroyObject>();
			if(destroyObject != null)
			{
                destroyObject.Reset();
                destroyObject.dTime = deleteTime;
			}
		}
		yield return null;
    }

	/// <summary>
	/// The coroutine runs up to its first yield inside StartCoroutine, so the view exists on
	/// return, yet this always returns null.
	/// </summary>
	public WindowView ShowProgress(bool onOff=false, float deleteTime = 6.0f)
	{
		StartCoroutine (ProgressCoroutine (onOff, deleteTime));
        return null;
	}

    public void CloseProgress()
	{
		if (progress != null)
		{
			DestroyObject destroyObject = progress.transform.GetComponent<DestroyObject>();
            destroyObject.Reset();
            progress.Close();
            progress = null;
        }
	}

    public void ShowOkDialog(string localizeKey, System.Action okAction = null)
    {
		newDialog_Ok nd = dialogWindow.Create<newDialog_Ok>("OK_Dialog");
		nd.SetAction (okAction);
		nd.localText = localizeKey;
		dialogWindow.Show (nd, true);
    }

    public void ShowYesNoDialog(string localizeKey,
                                System.Action yesAction = null,
                                System.Action noAction = null,
								System.Action showAction = null)
    {
		newDialog_YesNo nd = dialogWindow.Create<newDialog_YesNo> ("YesNo_Dialog");
		nd.SetAction (yesAction, noAction, showAction);
		nd.localText = localizeKey;
		dialogWindow.Show (nd, true);
    }

    public void ShowSkillRewardDialog(string localizeKey, int skillIndex, int rewardNum, System.Action okAction = null)
    {
		newDialog_Reward nd = dialogWindow.Create<newDialog_Reward> ("Skill_reward_dialog");
		nd.SetAction (okAction);
		nd.msgkey = localizeKey;
		nd.skillindex = skillIndex;
		nd.rewardnum = rewardNum;
		// Refresh runs after every field is assigned, so the view shows these values.
		nd.Refresh ();
		dialogWindow.Show (nd, true);
    }

    public void ShowSkillUnlockDialog(int index, System.Action okAction = null)
    {
		newDialog_Skillunlock nd = dialogWindow.Create<newDialog_Skillunlock> ("Skill_unlock_dialog");
		nd.SetAction (okAction);
		nd.index = index;
		nd.Refresh ();
		dialogWindow.Show (nd, true);
    }

    public void ShowNoSunlightPopup(string locate)
    {
		newDialog_NeedSunlight nd = dialogWindow.Create<newDialog_NeedSunlight> ("NoSunlight_popup");
		nd.SetData (locate);
		dialogWindow.Show (nd, true);
    }

	public void LoginPopup()
	{
		newDialog_Login nd = dialogWindow.Create<newDialog_Login> ("Login_popup");
		dialogWindow.Show (nd, true);
	}

    public void ShowShopPopup()
    {
        if (shopPanel == null)
        {
            shopPanel = dialogWindow.Create<ShopPanel>("Shop_Popup");
            dialogWindow.Show(shopPanel, true);
        }
    }

    public void ShowBuySkillPopup(string skillGroupId, System.Action callback)
    {
        BuyDialog dlg = dialogWindow.Create<BuyDialog>("Buy_Dialog");
        dlg.SetData(skillGroupId);
        dlg.SetAction(callback);
        dialogWindow.Show(dlg, true);
    }

    public void ShowMoreGameDialog()
    {
        MoreGamesDialog dlg = dialogWindow.Create<MoreGamesDialog>("MoreGames_Dialog");
        dialogWindow.Show(dlg, true);
    }

    public void ShowFacebookDialog(System.Action action)
    {
        FacebookDialog dlg = dialogWindow.Create<FacebookDialog>("Facebook_Dialog");
        dlg.SetDelegate(action);
        dialogWindow.Show(dlg, true);
    }

    /// <summary>
    /// Releasing the reference lets ShowShopPopup create the shop again.
    /// </summary>
    public void DisabledShopPopup()
    {
        shopPanel = null;
    }
}
