/*
 * Starts follow-up effects by name from an animation or a message. Each FollowAnimationNStart
 * method activates slot N-1 of animations and plays its named clip. EndAnimation forwards a
 * message to another object. The remaining methods destroy or hide this object, or show
 * Showtarget. All of them are private and take no parameters, so they can only be reached by name.
 */
using UnityEngine;

[System.Serializable]
public class FollowingAnimation
{
	public GameObject	AniObj;
	public string		AniName;
}

public class DoAnimationEvent : MonoBehaviour {

	/// <summary>
	/// Slots 0 to 4 are used by the five FollowAnimation methods.
	/// </summary>
	public FollowingAnimation[] animations;	
	public GameObject 		endAnimationTarget;
	public string 			endAnimationFunction;
	public GameObject		Showtarget;
	
	void FollowAnimation1Start()
	{
		// Only AniObj is checked for null. An array shorter than the slot index throws, and the
		// object must carry an Animation component.
		if(animations[0].AniObj != null) {
			animations[0].AniObj.SetActive(true);
			animations[0].AniObj.GetComponent<Animation>().Play(animations[0].AniName);
		}
	}
	
	void FollowAnimation2Start()
	{
		if(animations[1].AniObj != null) {
			animations[1].AniObj.SetActive(true);
			animations[1].AniObj.GetComponent<Animation>().Play(animations[1].AniName);
		}
	}
	
	void FollowAnimation3Start()
	{
		if(animations[2].AniObj != null) {
			animations[2].AniObj.SetActive(true);
			animations[2].AniObj.GetComponent<Animation>().Play(animations[2].AniName);
		}
	}
	
	void FollowAnimation4Start()
	{
		if(animations[3].AniObj != null) {
			animations[3].AniObj.SetActive(true);
			animations[3].AniObj.GetComponent<Animation>().Play(animations[3].AniName);
		}
	}
	
	void FollowAnimation5Start()
	{
		if(animations[4].AniObj != null) {
			animations[4].AniObj.SetActive(true);
			animations[4].AniObj.GetComponent<Animation>().Play(animations[4].AniName);
		}
	}
	
	void EndAnimation(){
		// The message is sent only when there is both a target and a non-empty function name.
		// SendMessage requires a receiver by default.
		if(endAnimationTarget != null && endAnimationFunction != string.Empty)
		{
			endAnimationTarget.SendMessage(endAnimationFunction);
		}
	}
	
	void DestroyObject(){
		// Destroy removes the whole GameObject, not just this component.
		Destroy(gameObject);
	}
	
	void HideObject(){
		gameObject.SetActive(false);
	}
	
	void ShowObject(){
		if(Showtarget!=null){
			Showtarget.SetActive(true);
		}
	}
}
