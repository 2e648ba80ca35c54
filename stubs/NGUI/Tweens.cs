// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenScale, AnimationOrTween.Direction):
// a tween runs over its duration in its Update, applies its value each frame, then disables itself and calls
// its finished callbacks.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	int mSign = 1;
	bool mStarted;
	float mWait;

	public float tweenFactor
	{
		get { return mFactor; }
		set { mFactor = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}

	public AnimationOrTween.Direction direction
	{
		get { return mSign < 0 ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; }
	}

	protected virtual void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!mStarted)
		{
			mStarted = true;
			mWait = delay;
		}
		if (mWait > 0f)
		{
			mWait -= delta;
			if (mWait > 0f) return;
			delta = -mWait;
			mWait = 0f;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mSign;
		if (style == Style.Loop && mFactor > 1f)
			mFactor -= (float)System.Math.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mSign = -mSign;
		}
		bool finished = style == Style.Once && (mSign > 0 ? mFactor >= 1f : mFactor <= 0f);
		tweenFactor = mFactor;
		// The factor is applied as it stands, so every tween here is linear; NGUI's UITweener
		// first passes it through its animationCurve and easing method, which this stub does not
		// have.
		OnUpdate(mFactor);
		if (!finished) return;
		enabled = false;
		UITweener previous = current;
		current = this;
		try { EventDelegate.Execute(onFinished); }
		finally { current = previous; }
	}

	// Applies the tween's value for factor 0 (from) .. 1 (to).
	protected abstract void OnUpdate(float factor);

	public void Play(bool forward)
	{
		mSign = forward ? 1 : -1;
		if (!enabled)
		{
			enabled = true;
			mStarted = false;
		}
	}

	public void PlayForward() { Play(true); }

	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mSign < 0 ? 1f : 0f;
		OnUpdate(mFactor);
	}

	public void AddOnFinished(EventDelegate.Callback del)
	{
		EventDelegate.Add(onFinished, del);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	// The alpha of the widget, or else the panel, on this object.
	public float value
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null) w.alpha = value;
			UIPanel p = GetComponent<UIPanel>();
			if (p != null) p.alpha = value;
		}
	}

	protected override void OnUpdate(float factor) { value = from + (to - from) * factor; }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = from * (1f - factor) + to * factor; }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = from * (1f - factor) + to * factor; }
}
