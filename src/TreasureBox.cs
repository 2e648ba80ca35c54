using UnityEngine;
using System.Collections;

/// <summary>
/// The chest on the stage clear screen. Opening it shows the open chest of its kind ("1" wood,
/// "2" iron, "3" gold) and pays coins at once (coinsPerChapter of the kind times the chapter);
/// the count-up on rewardLabel is only the show, so ending it early loses nothing.
/// </summary>
public class TreasureBox : MonoBehaviour {
	public UISprite box;
	public GameObject rewardGo;
	public UILabel rewardLabel;
	public AudioClip soundOpen;
	public string openAnimation = "TreasureOpen";
	// Coins per chapter for wood, iron and gold.
	public int[] coinsPerChapter = { 10, 20, 30 };

	int reward;
	bool opened;
	bool opening;

	void Awake() {
		if(box == null) {
			box = GetComponentInChildren<UISprite>();
		}
	}

	void OnEnable() {
		opened = false;
		opening = false;
		if(rewardGo != null) {
			rewardGo.SetActive(false);
		}
	}

	public void OpenTreasure(int chapter, string boxIndex) {
		// One chest per clear screen.
		if(opened) {
			return;
		}
		opened = true;
		// A level without a chest type ("0") shows the wooden chest, as StageClear does.
		int kind = 1;
		int.TryParse(boxIndex, out kind);
		kind = Mathf.Clamp(kind, 1, 3);
		string[] names = { "wood", "iron", "gold" };
		box.spriteName = "chest_" + names[kind - 1] + "_open";

		reward = coinsPerChapter[kind - 1] * Mathf.Max(chapter, 1);
		PreferencesManager.SetCoin(PreferencesManager.GetCoin() + reward);
		GameObject heartManager = GameObject.FindGameObjectWithTag("HeartManager");
		if(heartManager != null) {
			heartManager.SendMessage("GetStarsCoins", SendMessageOptions.DontRequireReceiver);
		}

		opening = true;
		if(soundOpen != null) {
			AudioManager.instance.PlayEffect(soundOpen);
		}
		Animation anim = GetComponent<Animation>();
		if(anim != null && anim.GetClip(openAnimation) != null) {
			anim.Play(openAnimation);
		}
		if(rewardGo != null) {
			rewardGo.SetActive(true);
		}
		StartCoroutine("CountReward");
	}

	IEnumerator CountReward() {
		int shown = 0;
		while(shown < reward) {
			SetRewardText(shown);
			yield return new WaitForSeconds(0.05f);
			shown += Mathf.Max(1, reward / 20);
		}
		EndTreasureAnimation();
	}

	/// <summary>
	/// Called when the screen is left: stops the opening show and leaves the final amount shown.
	/// Does nothing when no chest was opened.
	/// </summary>
	public void EndTreasureAnimation() {
		if(!opening) {
			return;
		}
		opening = false;
		StopCoroutine("CountReward");
		Animation anim = GetComponent<Animation>();
		if(anim != null && anim.GetClip(openAnimation) != null) {
			anim.Stop();
		}
		SetRewardText(reward);
	}

	void SetRewardText(int value) {
		if(rewardLabel != null) {
			rewardLabel.text = "x" + value;
		}
	}
}
