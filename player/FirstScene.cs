// Builder of the first scene: Splash with its title and fade, the start-up loader, and the objects that live
// through scene loads.
using UnityEngine;

public static partial class Scenes
{
	static void BuildFirst()
	{
		MainCamera();

		// Objects that live through scene loads.
		GameObject fade = Persistent(Obj("CameraFade", null, "Fade"));
		CameraFade cameraFade = Add<CameraFade>(fade);
		// The fade is a panel over the screen: seen (with the loading label and tips) at alpha 1, clear at 0.
		Add<UIPanel>(fade);
		cameraFade.FadeTween = Add<TweenAlpha>(fade);
		cameraFade.FadeTween.from = 0f;
		cameraFade.FadeTween.duration = 0.5f;
		cameraFade.FadeCollider = Add<TweenPosition>(Obj("FadeCollider", fade));
		cameraFade.FadeCollider.duration = 0.1f;
		UILabel loading = Label("LoadingLabel", fade);
		Add<TitleText>(loading.gameObject).key = "Loading";
		cameraFade.loadinglabel = loading.gameObject;
		cameraFade.Tippanel = Obj("TipPanel", fade);
		UILabel tip = Label("Tip", cameraFade.Tippanel);
		cameraFade.desLabel = Add<UILocalize>(tip.gameObject);
		cameraFade.key = new[] { "Tip_01", "Tip_02", "Tip_03", "Tip_04", "Tip_05" };

		Add<WindowManager>(Persistent(Obj("WindowManager", null, "WindowManager")));
		GameObject loc = Persistent(Obj("MyLocalization"));
		MyLocalization myLocalization = Add<MyLocalization>(loc);
		myLocalization.englishfont = Add<UIFont>(Obj("EnglishFont", loc));
		myLocalization.koreanfont = Add<UIFont>(Obj("KoreanFont", loc));
		myLocalization.russianfont = Add<UIFont>(Obj("RussianFont", loc));
		myLocalization.spanishfont = Add<UIFont>(Obj("SpanishFont", loc));
		GameObject audio = Persistent(Obj("AudioManager", null, "AudioManager"));
		Add<AudioSource>(audio);
		Add<AudioManager>(audio);
		GameObject bgm = Persistent(Obj("BGMManager", null, "BGMManager"));
		Add<AudioSource>(bgm);
		Add<BGMManager>(bgm);
		BuildPersistentUi();

		// The splash itself, and the start-up step that ends its loading.
		GameObject splashObj = Obj("Splash");
		Splash splash = Add<Splash>(splashObj);
		splash.titleDelay = 1.5f;
		UILabel title = Label("Title", splashObj);
		splash.title = Add<TitleText>(title.gameObject);
		splash.title.key = "Title";
		splash.fadeCam = cameraFade;
		Add<GameLoader>(splashObj);
	}
}
