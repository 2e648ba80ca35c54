/*
 * Abstract play, pause and stop contract; Tweener adds a speed whose sign picks the direction and
 * a completion callback raised through SendComplete.
 */
using UnityEngine;
using System.Collections;

public abstract class Effect : MonoBehaviour
{
	public abstract void Play();
	public abstract void Pause();
	public abstract void Stop();
} //Class: Effect

public abstract class Tweener : Effect
{
	public System.Action OnComplete;
	public abstract float speed {get;set;}
	public abstract IEnumerator WaitForComplete();

	public void PlayForward()
	{
		speed = 1.0f;
		Play();
	}

	public void PlayBackward()
	{
		speed = -1.0f;
		Play();
	}

	protected void SendComplete()
	{
		if(OnComplete != null)
			OnComplete();
	}
} //Class: Tweener
