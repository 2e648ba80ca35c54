// Stand-in for UnityEngine's assets (TextAsset, Texture, Font, AudioClip, Material) and the components that only keep
// their flags and values here (AudioSource, Renderer, ParticleSystem, GUITexture, Animator): nothing is drawn or heard.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string mText;
		readonly byte[] mBytes;
		public TextAsset() : this("") {}
		public TextAsset(string text) : this(text, Encoding.UTF8.GetBytes(text)) {}
		internal TextAsset(string text, byte[] bytes) { mText = text; mBytes = bytes; }
		public string text { get { return mText; } }
		public byte[] bytes { get { return mBytes; } }
		public override string ToString() { return mText; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 64;
		public virtual int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D() {}
	}

	public class Font : Object {}
	public class AudioClip : Object { public float length { get; set; } }

	public class Material : Object
	{
		public int renderQueue = 2000;
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool mute, loop, playOnAwake = true;
		/// <summary>
		/// After Play this stays true until Stop or Pause, whereas Unity's turns false by itself
		/// when a clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) {}
		public void PlayOneShot(AudioClip clip, float volumeScale) {}
	}

	public class Renderer : Component
	{
		Material mMaterial;
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material material { get { return mMaterial ?? (mMaterial = new Material()); } set { mMaterial = value; } }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public void Play() { isPlaying = true; isPaused = false; }
		public void Play(bool withChildren) { Play(); }
		public void Pause() { if (isPlaying) { isPlaying = false; isPaused = true; } }
		public void Pause(bool withChildren) { Pause(); }
		public void Stop() { isPlaying = isPaused = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() {}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public float speed = 1f;
		/// <summary>The state last given to Play (not a Unity member; for tests and the text screen).</summary>
		public string playing { get; private set; }

		public void Play(string stateName) { playing = stateName; }
		public void Play(string stateName, int layer) { Play(stateName); }
		public void Play(string stateName, int layer, float normalizedTime) { Play(stateName); }
		/// <summary>
		/// Any name is stored here; Unity's Animator warns and ignores a parameter its controller
		/// does not define.
		/// </summary>
		public void SetBool(string name, bool value) { values[name] = value; }
		public void SetInteger(string name, int value) { values[name] = value; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && v is bool b && b; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) && v is float f ? f : 0f; }
	}
}
