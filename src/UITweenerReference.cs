/*
 * Wraps one UITweener, taken from the same object when unassigned, as a Tweener; OnComplete is
 * raised from the finished callback registered in Awake.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class UITweenerReference : Tweener
{
	public UITweener tween;

	public override float speed
	{
		get
		{
			return mSpeed;
		}
		set
		{
			if(value != 0f)
				mSpeed = value;
			else
				Debug.LogError("UITweener: speed can't be zero!!");
		}
	}

	void Awake()
	{
		if(tween == null)
			tween = GetComponent<UITweener>();
		if(tween != null)
			tween.AddOnFinished(OnCompleteTween);
	}

  public override void Play()
  {
		if(tween == null)
			return;
		// The first Play records the original duration (-1 means not yet recorded), so speed
		// scales that base rather than an already scaled value.
		if(mSavedDuration < 0)
			mSavedDuration = tween.duration;
		tween.duration = mSavedDuration / Mathf.Abs(mSpeed);
		tween.Play(mSpeed > 0);
		tween.ResetToBeginning();
	}

	public override void Pause()
  {
		if(tween == null)
			return;
		Debug.LogWarning("UITweener: Pause() not implemented.");
	}

  public override void Stop()
  {
		if(tween == null)
			return;
		Debug.LogWarning("UITweener: Stop() not implemented.");
	}

	public override IEnumerator WaitForComplete()
  {
    if(tween != null){
			float targetFactor = tween.direction == AnimationOrTween.Direction.Forward ? 1f : 0f;
			// Yields each frame until the tween is disabled or reaches 1 going forward or 0 going
			// back.
			while(tween.enabled && tween.tweenFactor != targetFactor){
				yield return null;
			}
		}
	}

  private void OnCompleteTween(){
    SendComplete();
  }

  private float mSavedDuration = -1;
	private float mSpeed = 1f;
} //Class: UITweenerReference
