/*
 * Offers sunlight for purchase when the player has none. SetData stores the calling screen's label
 * and logs the popup. ShopFunction logs a try, starts the purchase of the sunlight1 item, logs
 * success from its callback and closes at once without waiting.
 */
using UnityEngine;

public class newDialog_NeedSunlight : WindowView
{
    private string locate;
    public TweenScale panel;
    public TweenAlpha back;

    void OnEnable()
    {
        panel.Play(true);
        back.Play(true);
    }

    public void SetData(string callLocate)
    {
        this.locate = callLocate;
        Analytics.instance.SendEvent("Shop", "No Sunlight Show", locate, 0);
    }

    /// <summary>
    /// Greys each sprite or label and disables the UIButton on the first object, which must carry
    /// one.
    /// </summary>
    void DisableBtns(GameObject[] objs)
    {
        for (int i = 0; i < objs.Length; i++)
        {
            if (objs[i].GetComponent<UISprite>() != null)
            {
                objs[i].GetComponent<UISprite>().color = Color.gray;
            }
            else if (objs[i].GetComponent<UILabel>() != null)
            {
                objs[i].GetComponent<UILabel>().color = Color.gray;
            }
        }
        objs[0].gameObject.GetComponent<UIButton>().isEnabled = false;

    }

    public void ShopFunction()
    {
        Analytics.instance.SendEvent("Shop", "No Sunlight Try", locate, 0);
        BillingManager.instance.PurchaseItem("sunlight1", () => 
        {
            Analytics.instance.SendEvent("Shop", "No Sunlight Success", locate, 0);
        });

        Close();
    }

    public void LaterFunction()
    {
        panel.Play(false); 
        back.Play(false);
        Close();
    }
}
