/*
 * Shows or hides a GameObject with legacy Animation clips registered under fixed names in Awake.
 * SetActive starts the forward or backward transition and sets onStart, and Update polls until
 * playback stops, then runs callbacks and the finish options.
 */
using UnityEngine;

/// <summary>
/// Plays animations forward or in reverse.
/// </summary>

public class TweenActiveAnimation : MonoBehaviour
{
  const string Forward = "Active Animation";
  const string Reverse = "Inactive Animation";

  public enum States
  {
      FORWARD, BACKWARD
  }

  public States state;
  public GameObject target;
  public string func;
  
  protected bool finishInactive = false;
  protected bool finishDestroy = false;

  public AnimationClip activeAnimation;
  public AnimationClip inactiveAnimation;
  public bool inactiveOnComplete = false;
  public bool completeAnimation = false;
  public bool inactiveCompleteAni = false;

  protected bool onStart;
    
  #region Unity Methods
  /// <summary>
  /// Adds an Animation component if none exists and disables autoplay, so clips start only from
  /// SetActive.
  /// </summary>
  void Awake(){
    if (GetComponent<Animation> () == null) {
      gameObject.AddComponent(typeof(Animation));
    }
    GetComponent<Animation> ().playAutomatically = false;
    if (activeAnimation != null) {
      GetComponent<Animation> ().AddClip(activeAnimation, Forward);
    }
    if (inactiveAnimation != null) {
      GetComponent<Animation> ().AddClip(inactiveAnimation, Reverse);
    }
  }

  void Update(){
    if (onStart) {
      // The first frame with no Animation, or nothing playing, ends the transition.
      if(GetComponent<Animation>() == null || !GetComponent<Animation>().isPlaying){
        onStart = false;
        if(state == States.FORWARD){
          if(activeAction != null){
            activeAction();
          }
          // Hiding the object takes precedence; when inactiveOnComplete is set, the completion
          // message is not sent.
          if(inactiveOnComplete){
            gameObject.SetActive(false);
          }else if(completeAnimation){
            OnCompleteAnimation();
          }
        }
        if(state == States.BACKWARD){
          if(inactiveAction != null){
            inactiveAction();
          }
          if(inactiveCompleteAni){
            OnCompleteAnimation();
          }
          // Destroying takes precedence over deactivating when both finish flags are set.
          if(finishDestroy){
            Destroy(gameObject);
          }else if(finishInactive){
            gameObject.SetActive(false);
          }
        }
      }
    }
  }
  #endregion

  #region Virtual Methods
  public virtual void SetActive(States state, bool finishInactive, bool finishDestroy){
      this.finishInactive = finishInactive;
      this.finishDestroy = finishDestroy;
      // Clears callbacks from an earlier call so they do not fire for this transition.
      activeAction = null;
      inactiveAction = null;
      SetActive(state);
  }

  private System.Action activeAction;
  private System.Action inactiveAction;

  public virtual void SetActive(States state, System.Action activeAction, System.Action inactiveAction){
    // Requests deactivation after a backward transition.
    this.finishInactive = true;
    this.activeAction = activeAction;
    this.inactiveAction = inactiveAction;
    SetActive(state);
  }

  public virtual void SetActive(States state){
    this.state = state;
    if (state == States.FORWARD) {
      if (GetComponent<Animation> ().GetClip (Forward) != null) {
        // Rewinds the forward clip to time 0 at normal speed, so it replays from the start even
        // after a reversed play.
        AnimationState anim = GetComponent<Animation>() [Forward];
        anim.speed = 1;
        anim.time = 0;
        GetComponent<Animation>().Play(Forward);
      } else {
        // Without a forward clip the object is only activated; Update then sees no playback and
        // finishes on its next frame.
        gameObject.SetActive (true);
      }
    } else if (GetComponent<Animation> () != null) {
      if(GetComponent<Animation> ().GetClip (Reverse) != null){
        // Resets the reverse clip's state, so it plays from its start at normal speed.
        AnimationState anim = GetComponent<Animation>() [Reverse];
        anim.speed = 1;
        anim.time = 0;
        if(GetComponent<Animation>().isPlaying){
          GetComponent<Animation>().CrossFade(Reverse);
        }else{
          GetComponent<Animation>().Play(Reverse);
        }
      }else if (useReverseActive && GetComponent<Animation> ().GetClip (Forward) != null) {
        AnimationState anim = GetComponent<Animation>() [Forward];
        // Starting at the clip's end with speed -1 plays the active animation backward to time 0.
        anim.time = anim.length;
        anim.speed = -1;
        // CrossFade blends from the running clip instead of cutting it off.
        if(GetComponent<Animation>().isPlaying){
          GetComponent<Animation>().CrossFade(Forward);
        }else{
          GetComponent<Animation>().Play(Forward);
        }
      } else {
        gameObject.SetActive (false);
      }
    }
    onStart = true;
  }

  #endregion

  #region Protected Mehtods
  public void OnCompleteAnimation(){
    // Sends func with the current state, only when target is set and active in itself; a missing
    // receiver is ignored.
    if(target != null && !string.IsNullOrEmpty(func)){
      if(target.activeSelf){
        target.SendMessage(func, state, SendMessageOptions.DontRequireReceiver);
      }
    }
  }
  #endregion

  public bool useReverseActive = true;
} //Class: TweenActiveAnimation
