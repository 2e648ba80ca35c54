/*
 * Plays the game-start animation, forwards EndStageAnimation to parentObj, and plays the start
 * sound when one is assigned.
 */
using UnityEngine;

public class GameStart : MonoBehaviour
{
	public GameObject parentObj;

	public AudioClip soundstart;

	private void DoAni()
	{
		base.GetComponent<Animation>().Play("GameStartAnimation");
	}

	private void EndStageAnimation()
	{
		this.parentObj.SendMessage("EndStageAnimation");
	}

	private void SoundS()
	{
		if (this.soundstart != null)
		{
			AudioManager.instance.PlayEffect(this.soundstart);
		}
	}
}
