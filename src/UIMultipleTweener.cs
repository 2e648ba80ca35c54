/*
 * Plays several UITweeners as one Tweener: Awake saves each tween's original duration, Play
 * rescales and restarts them all by the signed speed, and a coroutine waits for all of them before
 * raising OnComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIMultipleTweener : Tweener
{
  public UITweener[] tweens;

	public override float speed
	{
		get
		{
			return mSpeed;
		}
		set
		{
			// Zero is rejected because Play divides durations by the speed's magnitude.
			if(value != 0.0f)
				mSpeed = value;
			else
				Debug.LogError("UIMultipleTweener: speed can't be zero!!");
		}
	}

  void Awake(){
    Build();
  }

  void Build(){
    if(tweens != null){
      mSavedTweens = new SavedTween[tweens.Length];
      for(int i = 0; i < tweens.Length; i++){
        mSavedTweens[i] = new SavedTween(tweens[i]);
      }
    }
  }

  public override void Play()
  {
    if(tweens == null || tweens.Length <= 0)
      return;
		// Cancels the wait from an earlier Play, so an interrupted run does not raise OnComplete.
		StopCoroutine("SendOnComplete");

		for(int i = 0; i < mSavedTweens.Length; i++)
		{
			var tween = mSavedTweens[i].tween;
			var duration = mSavedTweens[i].savedDuration;
			// Scales from the saved duration, so replays do not compound: a 2-second tween at
			// speed -4 runs 0.5 seconds backward.
			tween.duration = duration / Mathf.Abs(mSpeed);
			tween.Play(mSpeed > 0.0f);
			tween.ResetToBeginning();
		}
		StartCoroutine("SendOnComplete");
	}

  public override void Pause()
  {
    if(tweens == null || tweens.Length <= 0)
      return;
		Debug.LogWarning("UIMultipleTweener: Pause() not implemented.");
	}

  public override void Stop()
  {
    if(tweens == null || tweens.Length <= 0)
      return;
		Debug.LogWarning("UIMultipleTweener: Stop() not implemented.");
	}

	public override IEnumerator WaitForComplete()
	{
    if(tweens != null && tweens.Length > 0){
      foreach(SavedTween savedTween in mSavedTweens){
        UITweener tween = savedTween.tween;
        if(tween != null){
          // A tween counts as done once disabled or at its end factor (1 forward, 0 reverse);
          // tweens are awaited in turn.
          float targetFactor = tween.direction == AnimationOrTween.Direction.Forward ? 1f : 0f;
					while(tween.enabled && tween.tweenFactor != targetFactor){
						yield return null;
					}
				}
      }
    }
	}

  IEnumerator SendOnComplete(){
    yield return StartCoroutine(WaitForComplete());
    SendComplete();
  }

  class SavedTween{
    public UITweener tween;
    public float savedDuration = 1f;

    public SavedTween(UITweener tween){
      this.tween = tween;
      this.savedDuration = tween.duration;
    }
  }

  private SavedTween[] mSavedTweens;
	protected float mSpeed = 1f;
} //Class: UIMultipleTweener
