/*
 * Shows one skill slot on the start popup. It looks up the group whose id is skillGroupId in the
 * loaded skill XML, reads its level "0" data and unlock level, and takes the owned count from
 * StaticManager. From these it toggles the lock, ban, plus-icon and count visuals. UpdateData sets
 * gm and the data; after a purchase, BuyCallback refreshes the game's item display and re-reads
 * everything.
 */
using UnityEngine;

public class StartPopupSkillUI : MonoBehaviour
{
    public string skillGroupId = "0";

    public GameObject activeObj;
    public GameObject lockObj;
    public GameObject banObj;
    public GameObject plusIcon;

    public UILabel countLabel;
    bool isLock;
    int price;
    int skillIndex = -1;
    int count;
    int openLevel;
    int selectedLevel;

    GameManager gm;
    SkillDataXml xml = XmlSerializeCollection.Get("skill") as SkillDataXml;
    SkillGroup group;
    SkillData data;

    public void UpdateData(GameManager gm, int level)
    {
        this.gm = gm;
        selectedLevel = level;

        SetData();
    }

    void SetData()
    {
        // Ids are 1-based text, so "2" gives skillIndex 1 into gm.otherItem. The group must exist
        // with a level "0" entry and a condition, or the following lines throw.
        skillIndex = int.Parse(skillGroupId) - 1;
        group = xml[skillGroupId];
        data = group.GetSkillData("0");
        price = data.usePrice;
        openLevel = group.condition.level;

        switch(skillGroupId)
        {
            case "1":
                count = StaticManager.skill1;
                break;

            case "2":
                count = StaticManager.skill2;
                break;

            case "3":
                count = StaticManager.skill3;
                break;

            case "4":
                count = StaticManager.skill4;
                break;

            default:
                break;
        }


        // The slot unlocks once the level before openLevel has a positive score: openLevel 5
        // checks index 4, and openLevel 0 or 1 both check index 0.
        int signitureIndex = Mathf.Max(openLevel - 1, 0);
        isLock = PreferencesManager.GetLevelScore(LevelData.GetLevelSigniture(signitureIndex)) <= 0;

        UpdateUI();
    }

    void UpdateUI()
    {
        // The ban is shown independently of the lock state, and only when a game manager is
        // attached.
        bool isBan = gm != null && gm.levelData.lockSkillList.Contains(skillGroupId);

        banObj.SetActive(isBan);

        lockObj.SetActive(isLock);
        activeObj.SetActive(!isLock);

        if (!isLock)
        {
            // With none owned, the plus icon shows; otherwise the label reads e.g. x3.
            bool isHaveItem = count > 0;

            plusIcon.SetActive(!isHaveItem);
            countLabel.gameObject.SetActive(isHaveItem);

            if(isHaveItem)
            {
                countLabel.text = string.Format("x{0}", count);
            }
        }
    }

    public void BuyItem()
    {
        Singleton<DialogManager>.Instance.ShowBuySkillPopup(skillGroupId, BuyCallback);
    }

    void BuyCallback()
    {
        if (gm != null)
        {
            gm.otherItem[skillIndex].UpdateDisplay();
        }

        SetData();
    }
}
