using UnityEngine;

public abstract class PausibleBehaviour : MonoBehaviour {
	public bool onStart = true;	
	// Update is called once per frame
	void Update () {
		if(onStart == true)
		{
			PausibleUpdate();
		}
		else
		{
			// do not do anything
			return;
		}
	}

	protected abstract void PausibleUpdate();

	/// <summary>
	/// Here play true means resume and false means pause, which is the opposite of Pause(bool).
	/// </summary>
	public void OnPauseAni(bool play)
	{
		Animation[] anis = this.gameObject.GetComponentsInChildren<Animation>();
		foreach(Animation ani in anis)
		{
			foreach(AnimationState state in ani)
			{
				if (play)
				{
					state.speed = 1f;
				}
				else
				{
					state.speed = 0f;
				}
			}			
		}

		tk2dAnimatedSprite[] sprites = this.gameObject.GetComponentsInChildren<tk2dAnimatedSprite>();
		foreach(tk2dAnimatedSprite aniSprite in sprites)
		{
			if (play)
			{
				aniSprite.Play();
			}
			else
			{
				aniSprite.Pause();
			}
		}

		ParticleSystem[] particles = this.gameObject.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem particle in particles)
		{
			if (play)
			{
				particle.Play();
			}
			else
			{
				particle.Pause();
			}
		}
	}

	public void OnPauseGame(bool run)
	{
		// Here true lets PausibleUpdate run; in Pause the meaning is inverted.
		onStart = run;
	}

	public void Pause(bool isPause)
	{
		onStart = !isPause;
	}
}
