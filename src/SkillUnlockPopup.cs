using UnityEngine;

/// <summary>
/// The map's popup object (tag Popup). When a chapter's rock breaks, StageSelectionRockAnimation
/// sends CheckSkillConfirm with the level whose skill is now unlocked (15, 30 or 45); the unlock
/// dialog shows once per level, as StageSuccessPanel.CheckSkillConfirm does for level 2.
/// </summary>
public class SkillUnlockPopup : MonoBehaviour {

	void CheckSkillConfirm(int level) {
		if (!PreferencesManager.GetSkillConfirm("Chlory_" + level)) {
			PreferencesManager.SetSkillConfirm("Chlory_" + level, true);
			Singleton<DialogManager>.Instance.ShowSkillUnlockDialog(level);
		}
	}
}
