/*
 * Tests the map screen's shop, settings and outside services through clicks and the text dump of
 * the screen, with saved values in a per-test prefs file. Boot can run more than once per test
 * with the same file, so a setting saved in one boot is read back in the next. Dispose deletes the
 * file and fails the test if anything logged an error. The web client test runs a local HTTP
 * listener on its own thread and steps frames until the answers arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Facebook.Unity;
using UnityEngine;
using Xunit;

// The shop, the settings (sound, language, mail, reset, restore, Facebook) and the outside services, through the map.
public class ServiceTests : IDisposable
{
	/// <summary>
	/// One prefs file for each test instance keeps saved values from leaking between tests, yet
	/// persists across this test's own boots.
	/// </summary>
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "service-tests-" + Guid.NewGuid().ToString("N") + ".txt");

	// Nothing these tests do may log an error or throw.
	public void Dispose()
	{
		File.Delete(prefsFile);
		Assert.Empty(Engine.errors);
	}

	string Boot(params string[] prefs)
	{
		// The key=value strings become saved ints before the boot, and the screen text comes back
		// with carriage returns removed.
		return Play.Boot(prefsFile, prefs);
	}

	static string Screen()
	{
		return TextScreen.Show().Replace("\r", "");
	}

	static void Click(string name)
	{
		Assert.Null(Commands.Run("click " + name, TextWriter.Null));
		// One second after each click lets dialogs and their clips settle before the screen is
		// read.
		Engine.Run(1f);
	}

	[Fact]
	public void ShopPackUnpaidLeavesCoinsAndAPaidOneGrantsThem()
	{
		// The coin label reads 50 from the int saved under Chlory_Sunlight_. The int under
		// Chlory_Heart_ at 0 leaves no sunlight for the level tap below.
		Boot("Chlory_Sunlight_=50", "Chlory_Heart_=0");
		GoogleAnalyticsV4 ga = Analytics.instance.ga;
		Click("ShopCoins");
		Assert.Contains(ga.hits, h => h.StartsWith("event UI/Open Shop/StageSelection/0 cd1=") && h.Contains(" cd4=0 cd5=50 cd6=0 cd7=0 cd8=1"));
		Click("Shop_Popup/Item1");
		Assert.Contains("label Message: Buy 100 coins?", Screen());
		Click("YesNo_Dialog/Yes");
		// An unpaid purchase leaves the 50 coins as they were.
		Assert.Contains("label Coins: 50\n", Screen());
		Assert.Equal(50, PreferencesManager.GetCoin());
		// The shop's lock against a second purchase dialog lets go after 5 s.
		Engine.Run(5f);

		Billing.Store.SetPaidForTest("coin2");
		Click("Shop_Popup/Item2");
		Click("YesNo_Dialog/Yes");
		// The paid pack adds 300: 50 + 300 = 350. Only this paid purchase is counted.
		Assert.Contains("label Coins: 350\n", Screen());
		Assert.Equal(350, PreferencesManager.GetCoin());
		Assert.Equal(1, PreferencesManager.GetPurchaseItemCount());
		Click("Shop_Popup/Close");

		// With no sunlight a level offers the one-tap buy of a sunlight refill, which goes to the store the same way.
		Billing.Store.SetPaidForTest("sunlight1");
		Click("Level1");
		Click("NoSunlight_popup/Buy");
		// With the store marking the refill paid, the sunlight label shows 5.
		Assert.Contains("label Sunlight: 5\n", Screen());
		Assert.Contains(ga.hits, h => h.StartsWith("event Shop/No Sunlight Success/stageselection/0"));
	}

	[Fact]
	public void SoundToggleIsSavedAndRestoredAtTheNextStart()
	{
		Assert.Contains("sprite Sound: setting-play_sound-on", Boot());
		Click("Sound");
		Assert.True(BGMManager.instance.source.mute);

		// A second boot with the same prefs file brings back the muted state, the off sprite and
		// the saved sound-effect setting.
		Assert.Contains("sprite Sound: setting-play_sound-off", Boot());
		Assert.True(BGMManager.instance.source.mute);
		Assert.False(PreferencesManager.GetSoundEffect());
		Click("Sound");
		Assert.Contains("sprite Sound: setting-play_sound-on", Screen());
		Assert.False(BGMManager.instance.source.mute);
	}

	[Fact]
	public void LanguageSwitchChangesTheShownTextsAndTheNotifications()
	{
		string before = Boot();
		Assert.Contains("label SunlightTimer: FULL", before);
		Assert.Equal("Your cells miss you. Come back and play!", Notification.scheduled[2].Key);

		// Each click moves the language on: here Korean, and at the next click Spanish. Shown
		// labels and the comeback notification text follow it.
		Click("Language");
		string after = Screen();
		Assert.Contains("sprite Language: lang_ko", after);
		Assert.Contains("label SunlightTimer: 가득", after);
		Assert.Contains("label SettingTitle: 세포", after);
		Assert.Equal(Localization.Get("Comeback Noti"), Notification.scheduled[7].Key);
		Assert.Contains("돌아와서", Notification.scheduled[7].Key);

		Click("Language");
		Assert.Contains("label SettingTitle: Células", Screen());
		Assert.Equal("Spanish", PreferencesManager.GetLanguage());
	}

	[Fact]
	public void ResetAfterItsConfirmationBringsBackTheFirstLevelAndZeroCoins()
	{
		string screen = Boot("Chlory_Sunlight_=500", "Chlory_LevelScore_c_Chlory_1=3", "Chlory_LevelScore_c_Chlory_2=2",
			"Chlory_LevelScore_c_Chlory_3=0", "Chlory_Chlory_LastPlayLevel=3");
		Assert.Contains("label Coins: 500\n", screen);
		Click("Reset");
		Assert.Contains("label Message: Reset all game data? This cannot be undone.", Screen());
		Click("YesNo_Dialog/Yes");
		Assert.Contains("label Message: Your game data has been reset.", Screen());
		Click("OK_Dialog/OK");
		Engine.Run(3f);
		screen = Screen();
		Assert.Equal("StageSelection", Engine.loadedScene);
		Assert.Contains("label Coins: 0\n", screen);
		// After the reset, coins and stars are zero, Level1 is current, Level2 is locked again and
		// its saved score is back to -1.
		Assert.Contains("label Stars: 0 /", screen);
		Assert.Contains("button Level1\n  label Number: 1\n  sprite Current: current_level\n", screen);
		Assert.Contains("button Level2\n  sprite Lock: lock\n", screen);
		Assert.Equal(-1, PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(2)));
	}

	[Fact]
	public void MailRestoreAndAFacebookLoginWithNobodySignedIn()
	{
		Boot();
		Click("Mail");
		Assert.Contains("mailto:support@example.com?subject=Feedback&body=", Application.openedUrls);

		// The store has nothing to restore: nothing changes and no failure is reported.
		Click("Restore");
		Click("YesNo_Dialog/Yes");
		Engine.Run(6f);
		// Six seconds lets the restore finish, with the restoring flag cleared and no failure
		// dialog shown.
		Assert.False(StaticManager.restoring);
		Assert.DoesNotContain("OK_Dialog", Screen());

		// Nobody signs in here, so each login reports cancelled and nothing that needs one happens.
		Click("Facebook");
		Assert.Contains("sprite Facebook: facebook_off", Screen());
		Click("Invite");
		Click("Login_popup/Login");
		Click("ShopSunlight");
		Click("Shop_Popup/ItemFree");
		Assert.False(FB.IsLoggedIn);
		Assert.NotNull(Commands.Find("Shop_Popup/ItemFree"));
		Assert.False(PreferencesManager.GetFacebookReward(0));
		// The shop's Facebook reward was tried and logged, yet no login happened and the free item
		// is still offered.
		Assert.Contains(Analytics.instance.ga.hits, h => h.StartsWith("event Social/Shop Connect Facebook Try/") && h.Contains(" cd7=0"));
	}

	[Fact]
	public void WebClientGetAndPostReachALocalListenerAfterOneRetry()
	{
		// On the map, so that no scene load destroys the request objects meanwhile.
		Scenes.Start(null, 0);
		Engine.Run(10f);
		// Listening on port 0 lets the system pick a free port. Stopping the probe frees it for
		// the HTTP listener.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		List<string> seen = new List<string>();
		// Every first attempt fails with 503; the retry is answered with what arrived.
		Thread server = new Thread(() =>
		{
			try
			{
				while (true)
				{
					// GetContext throws once the listener is stopped. The catch lets this loop end
					// quietly at the end of the test.
					HttpListenerContext ctx = listener.GetContext();
					string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
					string got = ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " " + body;
					lock (seen) seen.Add(got);
					// Odd-numbered arrivals (1st, 3rd) get 503 "busy", and even ones get 200 with
					// an echo of method, path with query, and body.
					bool fail = seen.Count % 2 == 1;
					ctx.Response.StatusCode = fail ? 503 : 200;
					byte[] answer = System.Text.Encoding.UTF8.GetBytes(fail ? "busy" : got);
					ctx.Response.OutputStream.Write(answer, 0, answer.Length);
					ctx.Response.Close();
				}
			}
			catch (Exception) { }
		});
		// A background thread does not keep the test process alive if the loop never ends.
		server.IsBackground = true;
		server.Start();

		HostSetting setting = new HostSetting(new WebHost("http", "127.0.0.1", port));
		WebResult get = null, post = null;
		// The GET sends its table in the query string. The POST below sends it in the body.
		WebClient.Request(setting, new WebLocation("score"), new Hashtable { { "level", 3 } }, r => get = r, 1);
		Wait(() => get != null);
		WebClient.Request(setting, new WebLocation(WebLocation.Method.Post, "/score"), new Hashtable { { "star", 2 } }, r => post = r, 1);
		Wait(() => post != null);
		listener.Stop();

		Assert.True(get.success);
		Assert.Equal("GET /score?level=3 ", get.text);
		Assert.True(post.success);
		Assert.Equal(200, post.statusCode);
		Assert.Equal("POST /score star=2", post.text);
		// Two requests, each one failed try plus one retry, give 4 arrivals.
		Assert.Equal(4, seen.Count);
		// No Web Request object is left behind once both answers are in.
		Assert.Null(GameObject.Find("Web Request"));
	}

	// Runs frames until the condition holds (the answer comes from another thread), for at most 10 s.
	static void Wait(Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		// Each frame lets the client deliver an answer that came in on another thread. The 10 s
		// limit keeps a missing answer from hanging the test.
		while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
		{
			Engine.Step();
			Thread.Sleep(5);
		}
		// A last frame runs before the check, even if the condition already held.
		Engine.Step();
		Assert.True(done());
	}
}
