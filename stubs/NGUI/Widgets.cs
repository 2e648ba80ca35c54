// Stand-in for NGUI's widgets and panels (UIWidget, UILabel, UISprite, UITexture, UIFont, UIPanel, UIScrollView,
// UIDragScrollView, UISlider, UISpriteAnimation): they keep text, sprite names, colours and sizes; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// NGUI sizes the widget to its art's pixel size; no art is loaded here, so the size stays as it is.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";
	public UIFont bitmapFont;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
	public int depth;
	public int startingRenderQueue = 3000;
	public string sortingLayerName = "Default";
}

public class UIScrollView : MonoBehaviour { }

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;
}

public class UISlider : MonoBehaviour
{
	float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool isPlaying { get; private set; } = true;

	public void Play() { isPlaying = true; }
	public void Pause() { isPlaying = false; }
}
