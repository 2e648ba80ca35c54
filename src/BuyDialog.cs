/*
 * Sells a pack of 1, 5 or 10 of one skill for coins. SetData must run first: it looks the group up
 * in the skill XML, derives the skill slot from the group id and fills the icons and the three
 * price labels. Select then sets the pack size and price and buys at once. Buy charges the coins,
 * raises and saves the skill count, refreshes the status bar, runs the one-shot callback from
 * SetAction and closes the dialog.
 */
using UnityEngine;

public class BuyDialog : WindowView
{
    public UISprite[] skillImgs = new UISprite[3];
    public UILabel[] priceLabels = new UILabel[3];
    private SkillDataXml xml = XmlSerializeCollection.Get("skill") as SkillDataXml;
    private System.Action buyCallback;
    private SkillGroup group;
    private int skillIndex = -1;
    private int price;
    private int addCount;

    public void SetData(string skillGroupId)
    {
        group = xml[skillGroupId];
        // Group ids are 1-based numbers: id "2" gives skillIndex 1, which Buy maps to skill2 and
        // saves as item 2. A non-numeric id makes int.Parse throw a FormatException.
        skillIndex = int.Parse(skillGroupId) - 1;
        foreach (UISprite sprite in skillImgs)
        {
            sprite.spriteName = group["img_sprite"];
        }
        priceLabels[0].text = string.Format("x{0}", group.price1);
        priceLabels[1].text = string.Format("x{0}", group.price5);
        priceLabels[2].text = string.Format("x{0}", group.price10);
    }

    public void SetAction(System.Action callback)
    {
        buyCallback = callback;
    }

    /// <summary>
    /// Index is the button order: 0 buys one for price1, 1 buys five for price5 and 2 buys ten for
    /// price10. Any other index keeps the price and count from the previous call.
    /// </summary>
    public void Select(int index)
    {
        switch(index)
        {
            case 0:
                price = group.price1;
                addCount = 1;
                break;
            case 1:
                price = group.price5;
                addCount = 5;
                break;
            case 2:
                price = group.price10;
                addCount = 10;
                break;

        }

        Buy();
    }

    void Buy()
    {
        // When coins are short, the shop opens and this dialog stays open.
        if (price <= StaticManager.coin)
        {
            // The analytics label is normal_ plus the level index in stage mode, and normal_0 in
            // any other mode or when the top window carries no level data.
            int stage = 0;
            WindowData data = Singleton<WindowManager>.Instance.Peek();
            LevelData levelData = (LevelData)data.GetValue("LevelData");
           
            if(StaticManager.gameType == StaticManager.GameMode.stage && levelData != null)
            {
                stage = levelData.levelIndex;
            }
            Analytics.instance.SendEvent("Shop", "Buy Skill " + (skillIndex + 1).ToString(), "normal_" + stage.ToString(), 0);
            PreferencesManager.SetCoin(PreferencesManager.GetCoin() - price);

            // Slots 0 to 3 map to skill1 to skill4 and are saved under item ids 1 to 4; other
            // values fall through without changing a count.
            switch (skillIndex)
            {
                case 0:
                    StaticManager.skill1 += addCount;
                    PreferencesManager.SetItem(skillIndex + 1, StaticManager.skill1);
                    break;
                case 1:
                    StaticManager.skill2 += addCount;
                    PreferencesManager.SetItem(skillIndex + 1, StaticManager.skill2);
                    break;
                case 2:
                    StaticManager.skill3 += addCount;
                    PreferencesManager.SetItem(skillIndex + 1, StaticManager.skill3);
                    break;
                case 3:
                    StaticManager.skill4 += addCount;
                    PreferencesManager.SetItem(skillIndex + 1, StaticManager.skill4);
                    break;
                default:
                    break;
            }

            if (UIStatus.instance != null)
            {
                UIStatus.instance.RefreshText();
            }

            if (buyCallback != null)
            {
                buyCallback();
                // Cleared after use so the callback runs once per SetAction.
                buyCallback = null;
            }
            Close();
        }
        else{
            DialogManager.Instance.ShowShopPopup();
        }
    }
}
