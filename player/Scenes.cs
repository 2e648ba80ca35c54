// Registers a builder for each scene the code loads by name, and the small helpers the builders share. Each
// builder creates in plain C# the objects that the scripts of its scene look up: names, tags, inspector fields,
// prefabs, animation clips and a button object for each handler a user taps.
using System;
using System.IO;
using UnityEngine;

public static partial class Scenes
{
	public const string First = "Splash";

	/// <summary>Resets the engine, registers every scene and boots the first one.</summary>
	public static void Start(string prefsFile, int seed)
	{
		Engine.Reset();
		PlayerPrefs.UseFile(prefsFile);
		UnityEngine.Random.InitState(seed);
		Engine.RegisterScene(First, BuildFirst);
		Engine.RegisterScene("StageSelection", BuildStageSelection);
		Engine.RegisterScene("Temp_Loading", BuildTempLoading);
		Engine.RegisterScene("Game_Type_01", BuildGame1);
		Engine.RegisterScene("Game_Type_02", BuildChallenge);
		Engine.Boot(First);
	}

	/// <summary>A new object at its parent's place (as NGUI adds a child).</summary>
	public static GameObject Obj(string name, GameObject parent = null, string tag = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		if (tag != null) go.tag = tag;
		return go;
	}

	/// <summary>The scene's orthographic main camera, looking at the board from z = -10.</summary>
	public static GameObject MainCamera()
	{
		GameObject cam = Obj("Main Camera", null, "MainCamera");
		Add<Camera>(cam).orthographicSize = 5f;
		cam.transform.position = new Vector3(0f, 0f, -10f);
		return cam;
	}

	public static T Add<T>(GameObject go) where T : Component
	{
		return go.AddComponent<T>();
	}

	public static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(Obj(name, parent));
		label.text = text;
		return label;
	}

	/// <summary>A label whose text comes from NGUI's Localization by key, as a UILocalize label does.</summary>
	public static UILabel LocalizedLabel(string name, GameObject parent, string key)
	{
		UILabel label = Label(name, parent);
		Add<UILocalize>(label.gameObject).key = key;
		return label;
	}

	public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
	{
		UISprite sprite = Add<UISprite>(Obj(name, parent));
		sprite.spriteName = spriteName;
		return sprite;
	}

	/// <summary>A tappable object whose UIButton calls target.method, as an NGUI button's On Click list does.</summary>
	public static UIButton Button(string name, GameObject parent, MonoBehaviour target, string method)
	{
		GameObject go = Obj(name, parent);
		UIButton button = Add<UIButton>(go);
		button.onClick.Add(new EventDelegate(target, method));
		return button;
	}

	/// <summary>Adds a clip of that length to the object's Animation; events are (time, method) pairs.</summary>
	public static Animation Clip(GameObject go, string name, float length, params object[] events)
	{
		Animation anim = go.GetComponent<Animation>() ?? Add<Animation>(go);
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		for (int i = 0; i + 1 < events.Length; i += 2)
		{
			AnimationEvent e = new AnimationEvent();
			e.time = Convert.ToSingle(events[i]);
			e.functionName = (string)events[i + 1];
			clip.AddEvent(e);
		}
		anim.AddClip(clip, name);
		if (anim.clip == null) anim.clip = clip;
		anim.playAutomatically = false;
		return anim;
	}

	/// <summary>Where a panel waits out of the main camera's view (above the screen).</summary>
	public static readonly Vector3 OutOfView = new Vector3(0f, 20f, 0f);

	/// <summary>A clip, as Clip makes it, that leaves its object at endPosition (local) when it ends.</summary>
	public static Animation Clip(GameObject go, string name, float length, Vector3 endPosition, params object[] events)
	{
		Animation anim = Clip(go, name, length, events);
		anim.GetClip(name).endPosition = endPosition;
		return anim;
	}

	/// <summary>Keeps the object through scene loads with the game's own DonDestroyObj.</summary>
	public static GameObject Persistent(GameObject go)
	{
		Add<DonDestroyObj>(go);
		return go;
	}
}
