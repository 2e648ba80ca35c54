/*
 * Shows the mission briefing before a challenge level: the level number, three localized mission
 * texts, a row of icons driven by missionrate, and the time each mission adds. The caller fills
 * receiver, OkFunctionName, missionrate and the mission keys before Start runs. OKFunction starts
 * the level once, charging a heart on level 1 and notifying the receiver, then plays the closing
 * animation and destroys the popup a second later. Exit saves challenge progress and returns to
 * stage selection, asking for confirmation first on levels other than 1.
 */
using UnityEngine;
using System.Collections;

public class ChallengeMissionDialog : MonoBehaviour
{

    [HideInInspector]
    public GameObject receiver;
    [HideInInspector]
    public string OkFunctionName = string.Empty;

    [HideInInspector]
    public int missionrate;

    public Animation ani;
    public TweenAlpha back;
    public GameObject priceGo;

    private MyLocalization local;

    private LevelData levelData;

    [HideInInspector]
    public string mission1text = string.Empty;
    [HideInInspector]
    public string mission2text = string.Empty;
    [HideInInspector]
    public string mission3text = string.Empty;

    private int levelindex;

    public UILabel indexLabel;
    public UILabel mission1;
    public UILabel mission2;
    public UILabel mission3;

    public GameObject[] rateIcon;

    public UILabel mission1timeLabel;
    public UILabel mission2timeLabel;
    public UILabel mission3timeLabel;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    /// <summary>
    /// Guards OKFunction so a second press cannot start the level or charge a heart twice.
    /// </summary>
    private bool isStart;

    void Awake()
    {
        isStart = false;
        WindowData data = GameObject.FindGameObjectWithTag("WindowManager").GetComponent<WindowManager>().Peek();
        levelData = (LevelData)data.GetValue("LevelData");
        levelindex = StaticManager.challengeLevel;
        local = Singleton<MyLocalization>.Instance;
    }

    void Start()
    {
        indexLabel.text = levelindex.ToString();

        // The key "missiontext_0" hides that mission's star; its text is still looked up below.
        if(mission1text == "missiontext_0") star1.SetActive(false);
        if(mission2text == "missiontext_0") star2.SetActive(false);
        if(mission3text == "missiontext_0") star3.SetActive(false);
        
        mission1.text = local.Get(mission1text).text;
        mission2.text = local.Get(mission2text).text;
        mission3.text = local.Get(mission3text).text;
        
        mission1.bitmapFont = MyLocalization.uifont;
        mission2.bitmapFont = MyLocalization.uifont;
        mission3.bitmapFont = MyLocalization.uifont;

        for (int i = 0; i < rateIcon.Length; i++)
        {
            rateIcon[i].SetActive(false);
        }

        // A lower missionrate lights more icons: 50 shows icons 0–2, and 20 shows all five.
        // rateIcon needs at least five entries.
        rateIcon[0].SetActive(true);
        if (missionrate <= 80) rateIcon[1].SetActive(true);
        if (missionrate <= 60) rateIcon[2].SetActive(true);
        if (missionrate <= 40) rateIcon[3].SetActive(true);
        if (missionrate <= 20) rateIcon[4].SetActive(true);

        // challengeTime holds cumulative times, and each label shows one step. For example, (10,
        // 25, 45) gives +10, +15 and +20.
        float mission1Time = levelData.challengeTime.x;
        float mission2Time = levelData.challengeTime.y - mission1Time;
        float mission3Time = levelData.challengeTime.z - mission1Time - mission2Time;

        mission1timeLabel.text = "+" + mission1Time;
        mission2timeLabel.text = "+" + mission2Time;
        mission3timeLabel.text = "+" + mission3Time;

        ani.Play("StartPopupChallenge");

        priceGo.SetActive(levelindex == 1);
    }

    void OKFunction()
    {
        // Without sunlight, level 1 returns before isStart is set, so the button works again once
        // the player has more.
        if (StaticManager.sunlight < 1 && levelindex == 1)
        {
            Singleton<DialogManager>.Instance.ShowNoSunlightPopup("challenge");
            return;
        }

        if (!isStart)
        {
            isStart = true;

            // Only level 1 costs a heart and resets the time-extension flag for the new run.
            if (levelindex == 1)
            {
                UIStatus.instance.UseHeart();
                PreferencesManager.SetChallengeTimeExtension(false);
            }
            if (!string.IsNullOrEmpty(OkFunctionName))
            {
                receiver.SendMessage(OkFunctionName, SendMessageOptions.DontRequireReceiver);
            }

            // ClosePopup returns IEnumerator, so SendMessage runs it as a coroutine that destroys
            // the popup one second later, while the disappear animation plays.
            gameObject.SendMessage("ClosePopup");

            ani.Play("StartPopupChallenge_disappear");
            back.Play(false);
            
            Analytics.instance.SendEvent("Challenge", string.Format("Start_{0}", levelindex), StaticManager.challengeMap.ToString(), 0);
        }
    }

    private void Exit()
    {
        Analytics.instance.SendEvent("Challenge", string.Format("Start_Exit_{0}", StaticManager.challengeLevel), StaticManager.challengeMap.ToString(), 0);

        PreferencesManager.SetChallengeTime(StaticManager.challengeTime);
        PreferencesManager.SetChallengeLevel(StaticManager.challengeLevel);
        PreferencesManager.SetChallengeStar(StaticManager.challengeStar);

        // Exiting from level 1 also drops the current map id.
        if(StaticManager.challengeLevel == 1) { 
            StaticManager.challengeMap = 0;
        }        
        Singleton<WindowManager>.Instance.RemoveBehind("StageSelection");
        Singleton<WindowManager>.Instance.LoadLevel("StageSelection");

        if (StaticManager.challengeLevel != 1)
        {
            Singleton<AdManager>.Instance.CallAdvertiseAtLevelSelection("challenge exit", 1);
        }
    }

    private void ButtonExitClick()
    {
        if (StaticManager.challengeLevel == 1)
        {
            Exit();
        }
        else
        {
            // Past level 1, the player confirms through the Challenge_Save dialog, which then
            // calls Exit.
            Singleton<DialogManager>.Instance.ShowOkDialog("Challenge_Save", Exit);
        }
    }

    IEnumerator ClosePopup() {
        yield return new WaitForSeconds(1.0f);
        Destroy(this.gameObject);
    }

    public void ShowLeaderBoard()
    {
        Analytics.instance.SendEvent("UI", "Leader Board", "start", 0);
        Singleton<LeaderBoard>.Instance.ShowLeaderBoard();
    }
}
