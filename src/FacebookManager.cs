/*
 * Runs the Facebook SDK calls: Login initialises the SDK when needed and then asks for read
 * permissions, and a signed-in result leads to the one-time sunlight reward and a redraw request
 * to the object tagged HeartManager. The other members each send one request and react only to its
 * answer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;

/// <summary>
/// Facebook sign-in, invites, score and feed posts. The first successful sign-in also pays the
/// shop's free sunlight for connecting (reward slot 0).
/// </summary>
public class FacebookManager : Singleton<FacebookManager> {
	/// <summary>
	/// Sunlight added once by GiveConnectReward; for example, 3 saved sunlight become 4 with the
	/// default of 1.
	/// </summary>
	public int connectReward = 1;

	public bool isLogin {
		get { return FB.IsLoggedIn; }
	}

	/// <summary>
	/// onComplete runs when the attempt ends, signed in or not: the callers only redraw their
	/// buttons and clear their click locks.
	/// </summary>
	public void Login(Action onComplete) {
		// FB.Init's callback starts the sign-in, so the permission request only goes out once the
		// SDK is ready.
		if(!FB.IsInitialized) {
			FB.Init(() => LogIn(onComplete));
		} else {
			LogIn(onComplete);
		}
	}

	void LogIn(Action onComplete) {
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, (ILoginResult result) => {
			// Success is read from FB.IsLoggedIn after the call, not from the result object.
			if(FB.IsLoggedIn) {
				GiveConnectReward();
			} else {
				Debug.Log("Facebook login: " + (result.Cancelled ? "cancelled" : result.Error));
			}
			if(onComplete != null) {
				onComplete();
			}
		});
	}

	void GiveConnectReward() {
		// The flag is saved before the sunlight, and any later sign-in returns here.
		if(PreferencesManager.GetFacebookReward(0)) {
			return;
		}
		PreferencesManager.SetFacebookReward(0, true);
		PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + connectReward);
		GameObject heart = GameObject.FindGameObjectWithTag("HeartManager");
		if(heart != null) {
			heart.SendMessage("RefreshText", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void Logout() {
		FB.LogOut();
	}

	public void InviteRequest() {
		FB.AppRequest(Localization.Get("Facebook Default Msg"), (IAppRequestResult result) => {
			// Only a request that was neither cancelled nor failed records the invite time.
			if(!result.Cancelled && string.IsNullOrEmpty(result.Error)) {
				PreferencesManager.SetInviteTime();
			}
		});
	}

	public void UploadScore(int level) {
		Dictionary<string, string> form = new Dictionary<string, string>();
		// The level is posted as the score value, as text.
		form["score"] = level.ToString();
		FB.API("/me/scores", HttpMethod.POST, (IGraphResult result) => {
			if(!string.IsNullOrEmpty(result.Error)) {
				Debug.Log("Facebook score: " + result.Error);
			}
		}, form);
	}

	public static void ImmediatelyFeed(string link, string linkName, string linkCaption, string linkDescription, string message, Action<IGraphResult> callback) {
		Dictionary<string, string> form = new Dictionary<string, string>();
		form["link"] = link;
		form["name"] = linkName;
		form["caption"] = linkCaption;
		form["description"] = linkDescription;
		form["message"] = message;
		// The callback gets the result whether the post worked or failed.
		FB.API("/me/feed", HttpMethod.POST, (IGraphResult result) => {
			if(callback != null) {
				callback(result);
			}
		}, form);
	}
}
