/*
 * Covers scene transitions with a fade tween and a collider position tween. FadeOut plays both
 * forward and shows the loading label and tip panel only for the two named scenes. FadeIn runs
 * half a second after a level loads, reverses the fade and moves the collider back a second later.
 * While visible, Update calls TipChange, which shows a random localized tip and clears the change
 * flag again after five seconds.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
	public TweenAlpha FadeTween;
	public TweenPosition FadeCollider;
	public GameObject loadinglabel;
	public GameObject Tippanel;
	public string[] key;
	public UILocalize desLabel;

	private bool visible;
	private bool change;

	void Awake()
	{
		FadeCollider.Play(false);
		FadeTween.Play(false);
		loadinglabel.SetActive(false);
	}

	void OnLevelWasLoaded(int level)
	{
		Invoke("FadeIn", 0.5f);
	}

	public void ColliderPosition(bool on)
	{
		if(FadeCollider != null)
		{
			FadeCollider.Play(on);
		}
	}

	void ChangeLan()
	{
		loadinglabel.SendMessage("RefreshTexture");
	}

	public void FadeOut(string levelname)
	{
		if(levelname == "StageSelection" || levelname == "Game_Type_01")
		{
			visible = true;
			loadinglabel.SetActive(true);
			Tippanel.SetActive(true);
		}
		else
		{
			visible = false;
			loadinglabel.SetActive(false);
			Tippanel.SetActive(false);
		}
		FadeTween.Play(true);
		ColliderPosition(true);
	}

	public void FadeIn()
	{
		visible = false;
		Tippanel.SetActive(false);
		FadeTween.Play(false);
		Invoke("FadeIn2", 1.0f);
	}

	void FadeIn2()
	{
		ColliderPosition(false);
	}

	void OnApplicationPause(bool on)
	{
		if(!on)
		{
			ColliderPosition(false);
		}
	}

	void Update()
	{
		if(visible && !change)
		{
			change = true;
			TipChange();
		}
	}

	void TipChange()
	{
		Invoke("TipChange2", 5.0f);
		int index = Random.Range(0, key.Length);
		if(Tippanel.activeSelf)
		{
			desLabel.key = key[index];
			desLabel.OnLocalize();
		}
	}

	void TipChange2()
	{
		change = false;
	}
}
