/*
 * Starts the rock's idle clip on Awake; animation events play the break sound and tell the object
 * tagged "ChapterData" that the rock animation ended.
 */
using UnityEngine;

public class RockAnimation : MonoBehaviour {
	
	public AudioClip soundBreak;

	void Awake() {
		this.GetComponent<Animation>().Play("Rock_Idle");
	}

	void SoundBroke()
	{
		if (soundBreak != null) 
			AudioManager.instance.PlayEffect(soundBreak);
	}
	
	void FinishedRockAnimation(){
		GameObject.FindGameObjectWithTag("ChapterData").SendMessage("EndRockAnimation");
	}

	public void DoAnimation(string aniname)
	{
		this.GetComponent<Animation>().Play(aniname);
	}


}
