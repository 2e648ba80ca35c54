/*
 * Unlocks the next chapter on the stage map, at 15 levels per chapter, and plays its rock-opening
 * animation. Reset reads StaticManager.maxchapter and records whether that chapter's last level is
 * cleared and whether the stars meet the chapter's threshold. StartSetting then unlocks for free
 * or offers payment, and ButtonNextClick offers payment on demand. Unlocking saves the rock flag
 * and gives the next chapter's first level a score of 0. EndRockAnimation finishes the unlock on
 * the map, increments maxchapter and calls Reset for the new chapter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class StageSelectionRockAnimation : MonoBehaviour
{
    int level;
    int chapter;
    bool LevelCondition;
    private int StarCondition;
    int PaymentCondition;
    public ChapterFrame[] chapters = new ChapterFrame[7];
    public SpringScroll scroll;
    public AudioClip congratulationS;
    bool onclick;
    bool ani;

    public void StartSetting()
    {
        // Free unlock: the last level is cleared and there are enough stars.
        if (LevelCondition && StarCondition != 0)
        {
            Analytics.instance.SendEvent("Shop", "Free Stage Show", chapter.ToString(), StaticManager.star);
            PreferencesManager.SetRock(chapter, true);
            PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 + 1), 0);
            StaticManager.levelscore[chapter * 15 + 1] = 0;
            BeforeRockAnimation(StarCondition);
        }
        else if (LevelCondition && StarCondition == 0 && PreferencesManager.GetLastPlayLevel() == level && !PreferencesManager.GetPaymentPopupConfirm(chapter))
        {
            // Reached when the last level is cleared but stars fall short, the last played level
            // is this chapter's last one, and the payment popup for this chapter is not yet saved
            // as shown. The flag is set before the dialog, so it appears once.
            Analytics.instance.SendEvent("Shop", "More Stage Show", chapter.ToString(), StaticManager.star);
            PreferencesManager.SetPaymentPopupConfirm(chapter, true);
            Singleton<DialogManager>.Instance.ShowYesNoDialog(("Payment_Confirm" + chapter.ToString()), Payment);
        }

    }

    void Awake()
    {
        Reset();
    }

    void Reset()
    {
        chapter = StaticManager.maxchapter;
        level = StaticManager.maxchapter * 15;
        // Cleared means a score other than -1 and 0. Level 105 (chapter 7) is excluded, because
        // chapters holds only seven entries.
        if (StaticManager.levelscore[level] != -1 && StaticManager.levelscore[level] != 0 && level != 105)
        {
            if (PreferencesManager.GetRock(chapter))
            {
                // The rock is already saved but the map has not moved on, so the focus is replayed
                // and level chapter*15+1 is opened.
                BeforeRockAnimation(chapter);
                PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 + 1), 0);
                StaticManager.levelscore[chapter * 15 + 1] = 0;
            }
            else
            {

                LevelCondition = true;
            }
        }
        // StarCondition is the chapter number when total stars reach that chapter's threshold, and
        // 0 otherwise: chapter 3 with 120 stars gives 3, with 100 stars it gives 0. Chapter 7
        // never qualifies.
        if (chapter == 1 && StaticManager.star >= 30)
        {
            StarCondition = 1;
        }
        else if (chapter == 2 && StaticManager.star >= 65)
        {
            StarCondition = 2;
        }
        else if (chapter == 3 && StaticManager.star >= 110)
        {
            StarCondition = 3;
        }
        else if (chapter == 4 && StaticManager.star >= 155)
        {
            StarCondition = 4;
        }
        else if (chapter == 5 && StaticManager.star >= 205)
        {
            StarCondition = 5;
        }
        else if (chapter == 6 && StaticManager.star >= 260)
        {
            StarCondition = 6;
        }
        else
        {
            StarCondition = 0;
        }
    }



    public void ButtonNextClick()
    {
        // onclick blocks a second dialog until Close or Payment clears it.
        if (!onclick)
        {
            if (StaticManager.levelscore[level] == -1 || StaticManager.levelscore[level] == 0)
            {
                onclick = true;
                Singleton<DialogManager>.Instance.ShowOkDialog("Not_StageClear", Close);
            }
            else if (!PreferencesManager.GetRock(chapter))
            {
                onclick = true;
                String str = ("Payment_Confirm" + StaticManager.maxchapter.ToString());
                Singleton<DialogManager>.Instance.ShowYesNoDialog(str, Payment, Close);
            }
        }
    }

    void Close()
    {
        onclick = false;
    }

    void Payment()
    {
        onclick = false;
        // level/15 is the current chapter: level 30 gives 2.
        PaymentCondition = level / 15;
        BuyingManager.instance.BuyChapter(this.PaymentCondition);
     
    }

    void PaymentSuccess(int paycon)
    {
        PreferencesManager.SetRock(paycon, true);
        // The next chapter's first level opens and animates only when this chapter's last level
        // was cleared; otherwise only the rock flag is saved.
        if (LevelCondition)
        {
            PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(paycon * 15 + 1), 0);
            StaticManager.levelscore[paycon * 15 + 1] = 0;
            BeforeRockAnimation(paycon);
        }
    }

    void BeforeRockAnimation(int chapter)
    {
        ani = true;
        // The parameter shadows the field: chapters is indexed by the field this.chapter, while
        // the scroll focuses on the argument. Because the array is 0-based, chapters[chapter] is
        // the next chapter, so with chapter 2 its first level is level 31.
        if (chapters[this.chapter].levels[0] != null)
        {
            chapters[this.chapter].levels[0].state = Level.State.OPEN;
        }
        scroll.RockFocus(chapter);
    }

    void OnApplicationPause(bool on)
    {
        // Fires on pause and on resume alike; either one finishes the pending unlock at once.
        if (ani)
        {
            StartCoroutine(EndRockAnimation());
        }
    }

    public void StartRockAnim(int chapter)
    {
        // I know this is ugly implementation.
        StartCoroutine("StartRockAnimation", chapter);
    }

    IEnumerator StartRockAnimation(int chapter)
    {
        int lastPlayedChapter;
        // lastPlayedChapter is the chapter holding the last played level: 30 gives 2, 31 gives 3.
        if (PreferencesManager.GetLastPlayLevel() % 15 == 0)
        {
            lastPlayedChapter = PreferencesManager.GetLastPlayLevel() / 15;
        }
        else
        {
            lastPlayedChapter = PreferencesManager.GetLastPlayLevel() / 15 + 1;
        }
        // Wait time grows by one second per chapter: chapter 3 with lastPlayedChapter 2 waits 2.5 s.
        // The chapters array is 0-based, hence chapter - 1.
        float delay = chapter - lastPlayedChapter + 1.5f;

        yield return new WaitForSeconds(delay);
        chapters[chapter - 1].DoAnimations();
    }

    IEnumerator EndRockAnimation()
    {
        // Runs once per animation: a pause may have ended it before the clip's own end comes.
        if (!ani) yield break;
        // Chapters 1 to 3 send their last level number, chapter*15, to the object tagged Popup.
        if (chapter == 1)
        {
            GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 15);
        }
        else if (chapter == 2)
        {
            GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 30);
        }
        else if (chapter == 3)
        {
            GameObject.FindGameObjectWithTag("Popup").SendMessage("CheckSkillConfirm", 45);
        }

        PreferencesManager.SetRock(chapter, true);
        PreferencesManager.SetLevelScore(LevelData.GetLevelSigniture(chapter * 15 + 1), 0);
        StaticManager.levelscore[chapter * 15 + 1] = 0;

        if (congratulationS != null)
        {
            AudioManager.instance.PlayEffect(congratulationS);
        }

        // chapters[chapter] is the newly opened chapter and chapters[chapter - 1] is the one just
        // finished, since the array is 0-based.
        for (int i = 0; i < 15; i++)
        {
            chapters[chapter].levels[i].state = Level.State.OPEN;
        }

        chapters[chapter - 1].HideAll();
        Level lastLevel = chapters[chapter - 1].levels[14];
        lastLevel.cover.enabled = false;
        chapters[chapter].ShowNextButtonRock();
        Level firstLevel = chapters[chapter].levels[0];
        firstLevel.state = Level.State.OPEN;
        firstLevel.road.color = new Color(0.5882f, 0.9176f, 0.0863f, 1);
        firstLevel.label.enabled = true;
        firstLevel.lockimg.enabled = false;
        firstLevel.cover.enabled = true;
        firstLevel.starCount = 0;
        // level moves to the new chapter's last level, and level - 14 is its first: 30 becomes 45,
        // and 31 is sent.
        level = level + 15;
        GameObject.FindGameObjectWithTag("StageSelection").SendMessage("ShowNextPresent", (level - 14), SendMessageOptions.DontRequireReceiver);
        // maxchapter must rise before Reset, which rereads it to recompute chapter, level and the
        // conditions for the new chapter.
        StaticManager.maxchapter++;
        Reset();
        ani = false;
        yield return null;
    }
}
