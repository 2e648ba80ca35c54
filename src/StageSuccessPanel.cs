/*
 * Drives the panel shown after a stage is cleared. On enable it takes the level index from window
 * data popped off WindowManager, adds one sunlight when the level's stored score is below 1, and
 * logs the success. Each of the Next, Replay and Exit buttons either goes to the parent's
 * FastForward while the parent blocks clicks, or starts a coroutine that locks all three buttons
 * and ends the treasure animation. That coroutine then shows at most one pending one-time reward
 * or notice dialog, else navigates. Each dialog gets the same button handler as its callback, and
 * its flag is stored before it shows, so a re-run of the handler moves on to the next check.
 */
using UnityEngine;
using System.Collections;

public class StageSuccessPanel : MonoBehaviour {
    public UIButton btnExit, btnReplay, btnNext;
    public AudioClip soundclear;
    public AudioClip soundcoin;
    public StageClear parent;
    public TreasureBox box;

    /// <summary>
    /// Window data popped in OnEnable; NextClick rewrites and reuses it to load the following
    /// level.
    /// </summary>
    WindowData data;
    int levelIndex;
    int nextLevelIndex;
    GameManager gm;

    #region Review
    /// <summary>
    /// isShowReview is set once this component has shown the review dialog, so NextClick does not
    /// offer it again. isReviewReward marks that the review link was opened and the reward is still
    /// owed.
    /// </summary>
    bool isShowReview = false;
    bool isReviewReward = false;
    #endregion

    void OnEnable()
    {
        gm = GameManager.instance;
        // Pop removes the top window data, so each enable consumes one entry; iLevelIndex must
        // hold a boxed int or the cast throws.
        data = Singleton<WindowManager>.Instance.Pop();
        levelIndex = (int)data.GetValue("iLevelIndex");
        nextLevelIndex = levelIndex + 1;

        RestoreSunlight();

        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("EndSetting");

        if (PreferencesManager.GetLevelPayment(levelIndex))
        {
            PreferencesManager.SetLevelPayment(levelIndex, false);
        }

        Analytics.instance.SendEvent(
            "Game",
            "Success",
            levelIndex.ToString(),
            gm.timer.time / 100);
    }

    private void RestoreSunlight()
    {
        string signiture = LevelData.GetLevelSigniture(levelIndex);

        int star = PreferencesManager.GetLevelScore(signiture);
        // Adds one sunlight when the stored score for this level's signature is below 1, e.g. a
        // stored 0 raises sunlight from 3 to 4.
        if (star < 1)
        {
            PreferencesManager.SetSunlight(PreferencesManager.GetSunlight() + 1);
        }
    }

    void SoundClear()
    {
        if (soundclear != null)
            AudioManager.instance.PlayEffect(soundclear);
    }

    /// <summary>
    /// Acts only while the Chlory_1 flag is unset. It sets that flag and adds 50 coins before the
    /// dialog, so a re-run of the handler through the dialog callback skips the levelIndex 3
    /// branch.
    /// </summary>
    void GiveTutorialReward(System.Action method)
    {
        if (!PreferencesManager.GetSunlightState("Chlory_1"))
        {
            StartCoroutine("SoundC");

            PreferencesManager.SetSunlightState("Chlory_1", true);
            PreferencesManager.SetCoin(PreferencesManager.GetCoin() + 50);
            Singleton<DialogManager>.Instance.ShowSkillRewardDialog("give_100_sunlight", -1, 50, method);
        }
    }

    void CheckRankingOpen(System.Action method)
    {
        if (!PreferencesManager.GetChallengeConfirm())
        {
            PreferencesManager.SetChallengeConfirm(true);
            Singleton<DialogManager>.Instance.ShowOkDialog("Challenge_Open",method);
        }
    }

    #region Next
    /// <summary>
    /// HeartManager is told to refresh stars and coins first. While parent.canBtnClick is false,
    /// the press only goes to the parent's FastForward instead of navigating.
    /// </summary>
    public void ButtonNextClick()
    {
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
        if (parent.canBtnClick)
        {
            StartCoroutine("NextClick");
        }
        else
        {
            parent.SendMessage("FastForward");
        }
    }

    IEnumerator NextClick()
    {
        // Disabling all three buttons first keeps a second press from starting another navigation
        // coroutine during the 0.2 second wait.
        btnExit.isEnabled = false;
        btnReplay.isEnabled = false;
        btnNext.isEnabled = false;
        box.EndTreasureAnimation();
        yield return new WaitForSeconds(0.2f);
        Analytics.instance.SendEvent(
            "Game",
            "Next",
            levelIndex.ToString(),
            gm.timer.time / 100);

        // At these listed indices an unclaimed item reward takes priority over every other branch.
        // The coroutine stops and the reward dialog gets ButtonNextClick as its callback.
        if (levelIndex == 10 || levelIndex == 30 || levelIndex == 45 ||
            levelIndex == 60 || levelIndex == 75 || levelIndex == 90)
        {
            if (!PreferencesManager.GetItemReward(levelIndex))
            {
                DefaultSkillReward(ButtonNextClick);
                yield break;
            }
        }


        // Works on groups of 15 indices: a remainder of 0 (e.g. 30) returns to stage selection,
        // and a remainder of 9 (e.g. 24) may offer the review. Only one branch runs per press.
        int chapter = levelIndex / 15;
        int levelinChapter = levelIndex % 15;
        if (levelinChapter == 0)
        {
            gotoStageSelection(levelIndex);
        }
        else if (levelinChapter == 9 && !PreferencesManager.GetReview() && !isShowReview)
        {
            // ShowReviewDialog re-enables the buttons and passes no navigation callback, so the
            // player presses Next again. isShowReview then lets that press fall through to the
            // later branches.
            ShowReviewDialog();
        }
        else if (levelIndex == 3 && !PreferencesManager.GetSunlightState("Chlory_1"))
        {
            GiveTutorialReward(ButtonNextClick);
        }
        else if (levelIndex == 20 && !PreferencesManager.GetChallengeConfirm())
        {
            CheckRankingOpen(ButtonNextClick);
        }
        else if(levelIndex == 2 && !PreferencesManager.GetSkillConfirm("Chlory_" + levelIndex))
        {
            CheckSkillConfirm(ButtonNextClick);
        }
        else
        {
            // Reuses the popped window data with a loading level name. The chapter number rounds
            // up over groups of 15: next index 16 gives 16/15+1 = 2 and path Maps/Chlory/c2_16,
            // while 15 gives exactly 1 and c1_15.
            data.level = "Temp_Loading";

                int chapterIndex = nextLevelIndex % 15 == 0 ? nextLevelIndex / 15 : nextLevelIndex / 15 + 1;
                string mapPath = "Maps/Chlory/c" + chapterIndex + "_" + nextLevelIndex;
                data.Add("sMapPath", mapPath);
                data.Add("iLevelIndex", nextLevelIndex);
                Singleton<WindowManager>.Instance.LoadLevel(data);
        }
    }

    /// <summary>
    /// Calls RemoveBehind for StageSelection before loading it. Leaving the level equal to
    /// StaticManager.maxlevel also opens the more-games dialog.
    /// </summary>
    void gotoStageSelection(int level)
    {
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
        Singleton<WindowManager>.Instance.RemoveBehind("StageSelection");
        Singleton<WindowManager>.Instance.LoadLevel("StageSelection");

        if (level == StaticManager.maxlevel)
        {
            Singleton<DialogManager>.Instance.ShowMoreGameDialog();
        }
    }
    #endregion


    #region Replay
    public void ButtonReplayClick()
    {
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
        if (parent.canBtnClick)
        {
            StartCoroutine("ReplayClick");
        }
        else
        {
            parent.SendMessage("FastForward");
        }
    }

    /// <summary>
    /// Has the same reward and notice gating as NextClick, without the chapter and review checks.
    /// The final LoadLevel uses a second Pop from WindowManager, not the data taken in OnEnable.
    /// </summary>
    IEnumerator ReplayClick()
    {
        btnExit.isEnabled = false;
        btnReplay.isEnabled = false;
        btnNext.isEnabled = false;
        box.EndTreasureAnimation();
        yield return new WaitForSeconds(0.2f);
        Analytics.instance.SendEvent(
            "Game",
            "Success_Retry",
            levelIndex.ToString(),
            gm.timer.time / 100);

        if (levelIndex == 10 || levelIndex == 30 || levelIndex == 45 ||
            levelIndex == 60 || levelIndex == 75 || levelIndex == 90)
        {
            if (!PreferencesManager.GetItemReward(levelIndex))
            {
                DefaultSkillReward( ButtonReplayClick);
                yield break;
            }
        }

        if (levelIndex == 3 && !PreferencesManager.GetSunlightState("Chlory_1"))
        {
            GiveTutorialReward(ButtonReplayClick);
        }
        else if (levelIndex == 20 && !PreferencesManager.GetChallengeConfirm())
        {
            CheckRankingOpen(ButtonReplayClick);
        }
        else if (levelIndex == 2 && !PreferencesManager.GetSkillConfirm("Chlory_" + levelIndex))
        {
            CheckSkillConfirm(ButtonReplayClick);
        }
        else
        {
            Singleton<WindowManager>.Instance.LoadLevel(Singleton<WindowManager>.Instance.Pop());
        }
    }
    #endregion

    #region Exit
    public void ButtonExitClick()
    {
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");
        if (parent.canBtnClick)
        {
            StartCoroutine("ExitClick");
        }
        else
        {
            parent.SendMessage("FastForward");
        }
        // The ad request runs for indices above 10 whether or not the click went to FastForward.
        if (levelIndex > 10)
        {
            Singleton<AdManager>.Instance.CallAdvertiseAtLevelSelection("normal success exit", levelIndex);
        }

    }

    /// <summary>
    /// Works like ReplayClick, but the fallback is stage selection, which also shows the more-games
    /// dialog after the last level.
    /// </summary>
    IEnumerator ExitClick()
    {
        btnExit.isEnabled = false;
        btnReplay.isEnabled = false;
        btnNext.isEnabled = false;
        box.EndTreasureAnimation();
        yield return new WaitForSeconds(0.2f);
        Analytics.instance.SendEvent(
            "Game",
            "Success_Exit",
            levelIndex.ToString(),
            gm.timer.time / 100);

        if (levelIndex == 10 || levelIndex == 30 || levelIndex == 45 ||
            levelIndex == 60 || levelIndex == 75 || levelIndex == 90)
        {
            if (!PreferencesManager.GetItemReward(levelIndex))
            {
                DefaultSkillReward( ButtonExitClick);
                yield break;
            }
        }

        if (levelIndex == 3 && !PreferencesManager.GetSunlightState("Chlory_1"))
        {
            GiveTutorialReward(ButtonExitClick);
        }
        else if (levelIndex == 20 && !PreferencesManager.GetChallengeConfirm())
        {
            CheckRankingOpen(ButtonExitClick);
        }
        else if (levelIndex == 2 && !PreferencesManager.GetSkillConfirm("Chlory_" + levelIndex))
        {
            CheckSkillConfirm(ButtonExitClick);
        }
        else
        {
            gotoStageSelection(levelIndex);
        }

    }
    #endregion

    /// <summary>
    /// Marks the milestone claimed before granting, so the re-entered click skips it; adds three
    /// skill items to StaticManager.skill1, the slot of SEED_SPEED_DOWN.
    /// </summary>
    void DefaultSkillReward(System.Action method)
    {
        PreferencesManager.SetItemReward(levelIndex, true);

        PreferencesManager.SetItem((int)Item.Type.SEED_SPEED_DOWN, StaticManager.skill1 + 3);
        Singleton<DialogManager>.Instance.ShowSkillRewardDialog("skill_reward1", (int)Item.Type.SEED_SPEED_DOWN, 3, method);
    }

    /// <summary>
    /// Plays the coin clip five times, 0.15 seconds apart; a tick plays nothing when no clip is
    /// assigned.
    /// </summary>
    IEnumerator SoundC()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (soundcoin != null)
                AudioManager.instance.PlayEffect(soundcoin);
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// Re-checks the level 2 condition itself, so it does nothing on other levels. The confirm flag
    /// is stored before the unlock dialog shows.
    /// </summary>
    void CheckSkillConfirm(System.Action action)
    {
        if (levelIndex == 2 && !PreferencesManager.GetSkillConfirm("Chlory_" + levelIndex))
        {
            PreferencesManager.SetSkillConfirm("Chlory_" + levelIndex, true);
            Singleton<DialogManager>.Instance.ShowSkillUnlockDialog(levelIndex, action);
        }
    }


    #region Review
    /// <summary>
    /// isShowReview is set before showing so a later NextClick skips this branch. The Later and
    /// Show actions only log analytics. The buttons are re-enabled because NextClick disabled them
    /// and this path does not navigate.
    /// </summary>
    void ShowReviewDialog()
    {
        isShowReview = true;
        Singleton<DialogManager>.Instance.ShowYesNoDialog
            (
                "review_confirm",
                GetReviewConfirm,
                () => { Analytics.instance.SendEvent("Social", "Review", "Later", 0); },
                () => { Analytics.instance.SendEvent("Social", "Review", "Show", 0); }
            );

        btnExit.isEnabled = true;
        btnReplay.isEnabled = true;
        btnNext.isEnabled = true;
    }

    void GetReviewConfirm()
    {
        string url = StaticManager.androidReviewUrl;

        isReviewReward = true;
        Analytics.instance.SendEvent("Social", "Review"
                                         , "Success", 0);
        Application.OpenURL(url);
    }

    /// <summary>
    /// Unity calls this on both pause and resume. The first call after the review link opens pays
    /// the reward, and ReviewReward clears the flag so it pays once.
    /// </summary>
    void OnApplicationPause(bool isPause)
    {
        if (isReviewReward)
        {
            ReviewReward();
        }
    }

    /// <summary>
    /// Stores the review as done and adds 100 coins, then asks HeartManager to redraw the totals
    /// before the sound and dialog.
    /// </summary>
    void ReviewReward()
    {
        isReviewReward = false;
        PreferencesManager.SetReview(true);
        PreferencesManager.SetCoin(PreferencesManager.GetCoin() + 100);
        GameObject.FindGameObjectWithTag("HeartManager").SendMessage("GetStarsCoins");

        StartCoroutine("SoundC");
        Singleton<DialogManager>.Instance.ShowSkillRewardDialog("review_reward", -1, 100, null);
    }
    #endregion

}
