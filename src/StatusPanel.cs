/*
 * Animates the status bar's currency panels and shop buttons. The name passed to HidePanel picks
 * which of the three panels slide down to y -30 or up to 120, and whether the shop buttons show.
 * Each slide is its own coroutine easing one panel's y. BuyItem plays a coin or sunlight sprite
 * animation that hides itself after 0.7 seconds. An empty sunlight count leads through a confirm
 * dialog to the shop popup.
 */
using UnityEngine;
using System.Collections;

public class StatusPanel : MonoBehaviour
{
    public UnityEngine.GameObject[] BtnShop;
    public Transform[] currencyPanel = new Transform[3];
    public UISpriteAnimation coinani;
    public UISpriteAnimation sunlightani;

    string levelname;

    public AudioClip soundcoin;

    void Start()
    {
        // Every panel starts at y 120, where MovePanelFromHighToLow also starts, keeping its own
        // x.
        for (int i = 0; i < currencyPanel.Length; ++i)
        {
            currencyPanel[i].localPosition = new Vector3(currencyPanel[i].localPosition.x, 120, 0);
        }

        coinani.gameObject.SetActive(false);
        sunlightani.gameObject.SetActive(false);
    }

    void ReadyforShop()
    {
        // Offers the shop only when sunlight is exactly 0; onYes waits 0.8 seconds before opening
        // the shop popup.
        if (StaticManager.sunlight == 0)
        {
            Singleton<DialogManager>.Instance.ShowYesNoDialog("No_Heart_LevelSelection", onYes, null, null);
        }
    }

    void onYes()
    {
        Invoke("ButtonShopClick", 0.8f);
    }

    public void ButtonShopClick()
    {
        Singleton<DialogManager>.Instance.ShowShopPopup();
    }

    /// <summary>
    /// Names other than these three leave the panels and shop buttons as they are. In game scenes
    /// panel 0 drops while panels 1 and 2 rise.
    /// </summary>
    void HidePanel(string levelname)
    {
        if (levelname == "StageSelection")
        {
            ShowAndHideShopBtn(true);
            StartCoroutine("MovePanelFromHighToLow", 0);
            StartCoroutine("MovePanelFromHighToLow", 1);
            StartCoroutine("MovePanelFromHighToLow", 2);
            
        }
        else if (levelname == "Game_Type_01" || levelname == "Game_Type_02")
        {
            ShowAndHideShopBtn(false);
            StartCoroutine("MovePanelFromHighToLow", 0);
            StartCoroutine("MovePanelFromLowToHigh", 1);
            StartCoroutine("MovePanelFromLowToHigh", 2);
        }
        else if (levelname == "Temp_Loading")
        {
            StartCoroutine("MovePanelFromLowToHigh", 0);
            StartCoroutine("MovePanelFromLowToHigh", 1);
            StartCoroutine("MovePanelFromLowToHigh", 2);

        }
    }

    void ShowAndHideShopBtn(bool isShow)
    {
        for (int i = 0; i < BtnShop.Length; i++)
        {
            BtnShop[i].SetActive(isShow);
        }
    }

    void BuyItem(string id)
    {
        // The checks run in this order, so an id containing both coin and sunlight only plays the
        // coin animation. SoundC is reached through SendMessage on this GameObject.
        if (id.Contains("coin"))
        {
            coinani.gameObject.SetActive(true);
            coinani.Play();

            Invoke("HideCoinAni", 0.7f);
            gameObject.SendMessage("SoundC");
        }
        else if (id.Contains("sunlight"))
        {
            sunlightani.gameObject.SetActive(true);
            sunlightani.Play();
            Invoke("HideSunlightAni", 0.7f);
        }
    }

    void HideCoinAni()
    {
        coinani.gameObject.SetActive(false);
    }

    void HideSunlightAni()
    {
        sunlightani.gameObject.SetActive(false);
    }

    /// <summary>
    /// Jumps the panel to y 120, then each frame moves it 10% of the remaining way toward -30 (120
    /// to 105, then 90.5). It snaps to -30 once below -25; with these constants only the second
    /// branch can end the loop.
    /// </summary>
    IEnumerator MovePanelFromHighToLow(int indexOfPanel)
    {
        float from = 120;
        float to = -30;
        float fracY = from;
        float panelX = currencyPanel[indexOfPanel].localPosition.x;
        currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);

        while (true)
        {
            yield return null;
            fracY = Mathf.Lerp(fracY, to, 0.1f);
            currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
            if (from < to)
            {
                if (fracY > (to - 5))
                {
                    fracY = to;
                    currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
                    break;
                }
            }
            else if (from >= to && fracY < (to + 5))
            {
                fracY = to;
                currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Mirror of MovePanelFromHighToLow: it starts at -30, eases toward 120 and snaps once above
    /// 115, so only the first branch ends the loop.
    /// </summary>
    IEnumerator MovePanelFromLowToHigh(int indexOfPanel)
    {
        float from = -30;
        float to = 120;
        float fracY = from;
        float panelX = currencyPanel[indexOfPanel].localPosition.x;
        currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);

        while (true)
        {
            yield return null;
            fracY = Mathf.Lerp(fracY, to, 0.1f);
            currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
            if (from < to)
            {
                if (fracY > (to - 5))
                {
                    fracY = to;
                    currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
                    break;
                }
            }
            else if (from >= to && fracY < (to + 5))
            {
                fracY = to;
                currencyPanel[indexOfPanel].localPosition = new Vector3(panelX, fracY, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Plays five coin sounds 0.2 seconds apart, requested by BuyItem for coin ids.
    /// </summary>
    IEnumerator SoundC()
    {
        for (int i = 0; i < 5; ++i)
        {
            if (soundcoin != null)
                AudioManager.instance.PlayEffect(soundcoin);
            yield return new WaitForSeconds(0.2f);
        }
    }
}
