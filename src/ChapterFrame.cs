using UnityEngine;

/// <summary>
/// The 15 level buttons of one chapter on the map, plus the rock that closes the way to the next
/// chapter and the button on it (StageSelectionRockAnimation.ButtonNextClick).
/// </summary>
public class ChapterFrame : MonoBehaviour {
	public Level[] levels = new Level[15];
	public RockAnimation rock;
	public GameObject nextButton;
	public string breakAnimation = "Rock_Break";
	public string idleAnimation = "Rock_Idle";

	/// <summary>
	/// Breaks the rock. Its clip ends with the FinishedRockAnimation event, which tells
	/// StageSelectionRockAnimation to open the next chapter.
	/// </summary>
	public void DoAnimations() {
		if(nextButton != null) {
			nextButton.SetActive(false);
		}
		if(rock != null) {
			rock.gameObject.SetActive(true);
			rock.DoAnimation(breakAnimation);
		}
	}

	/// <summary>
	/// Hides the rock and its button once the way on is open.
	/// </summary>
	public void HideAll() {
		if(rock != null) {
			rock.gameObject.SetActive(false);
		}
		if(nextButton != null) {
			nextButton.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the rock at the end of this chapter, idling, with its button.
	/// </summary>
	public void ShowNextButtonRock() {
		if(rock != null) {
			rock.gameObject.SetActive(true);
			rock.DoAnimation(idleAnimation);
		}
		if(nextButton != null) {
			nextButton.SetActive(true);
		}
	}
}
