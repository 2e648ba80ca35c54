/*
 * One second after the stage map starts, shows at most one popup. It shows the no-sunlight popup
 * when sunlight is zero, otherwise a one-time notice once levelscore[21] is no longer -1,
 * otherwise the UI tutorial when the last played level is 1 and the tutorial was not yet seen.
 */
using UnityEngine;
using System;

public class StageSelectionDialog : MonoBehaviour
{
    public UITutorial TutorialGo;
    public AudioClip soundcoin;
    private String ReviewURL;
    private int level;
    private int levelscore;

    void Awake()
    {
        level = PreferencesManager.GetLastPlayLevel();
        levelscore = StaticManager.levelscore[level];

    }

    void Start()
    {
        Invoke("CheckPopup", 1);
    }

    void CheckPopup()
    {
        if (StaticManager.sunlight == 0)
        {
            CheckNeedSunlight();
        }
        else if (!PreferencesManager.GetChallengeConfirm() && StaticManager.levelscore[21] != -1)
        {
            // Saved before the dialog shows, so the notice appears only once.
            PreferencesManager.SetChallengeConfirm(true);
            DialogManager.Instance.ShowOkDialog("Challenge_Open", null);
        }
        else if (StaticManager.sunlight > 0 && level == 1)
        {
            CheckUITutorial();
        }
    }

    void CheckUITutorial()
    {
        if (!PreferencesManager.GetUITutorial())
        {
            TutorialGo.Initialize();
        }
    }

    void CheckNeedSunlight()
    {
        if(StaticManager.sunlight == 0)
        {
            Singleton<DialogManager>.Instance.ShowNoSunlightPopup("stageselection");
        }
    }
}
