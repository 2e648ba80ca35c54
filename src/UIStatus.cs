/*
 * Keeps the sunlight count, its recharge countdown, and the star and coin totals on screen.
 * Recharge is measured from the last play time in preferences. EndSetting credits whole charge
 * periods elapsed while away and advances that time by what it credited. RefreshText picks the
 * display for the current sunlight item mode, and the TimeCount coroutine ticks each second,
 * adding one sunlight per period. ontimer guards against a second countdown and is what stops the
 * loop.
 */
using UnityEngine;
using System.Collections;

public class UIStatus : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last awakened UIStatus is the one referenced.
    /// </summary>
    public static UIStatus instance = null;

    public NewIntAnimation coinText;
    public UILabel heartText;
    public UILabel heartTimer;
    public UILabel starText;
    public GameObject heartInfinte;
    bool _ontimer;
    /// <summary>
    /// These defaults hold until EndSetting or RefreshText copies values from StaticManager.
    /// </summary>
    int sunlight = 5;
    int maxSunlight = 5;
    int tempcount=0;
    int chargeTime = 1200;
    int totalStar = 315;
    /// <summary>
    /// Chooses how TimeCount formats the countdown and what happens when it reaches zero.
    /// </summary>
    Timer timerStatus = Timer.Recharge;

    bool ontimer
    {
        set
        {
            _ontimer = value;
        }
        get
        {
            return _ontimer;
        }
    }

    void Awake()
    {
        instance = this;
    }

    void EndSetting()
    {
        ontimer = false;
        sunlight = StaticManager.sunlight;
        maxSunlight =StaticManager.maxsunlight;
        chargeTime = StaticManager.chargeTime;

        if (StaticManager.sunlightitem == (int)SunlightItem.On)
        {
            System.DateTime lasttime = PreferencesManager.GetLastPlayTime();
            System.DateTime nowtime = System.DateTime.Now;
            System.TimeSpan subtime = nowtime - lasttime;
            int seconds = (int)(float.Parse(subtime.TotalSeconds.ToString()));
            // Catch-up for time away: with chargeTime 1200 and 3000 s elapsed (the cast truncates
            // to whole seconds), timecount is 2. Two sunlight are added and the stored time moves
            // forward 2400 s, so the leftover 600 s still count toward the next one.
            int timecount = seconds / chargeTime;

            if(timecount > 0)
            {
                AddHeart(timecount);
                PreferencesManager.SetLastPlayTime(lasttime+System.TimeSpan.FromSeconds(timecount*chargeTime));
            }
        }
        Invoke("RefreshText",1f);
    }

    void RefreshText2(string levelName)
    {
        heartText.text = string.Empty;
        heartInfinte.SetActive(false);
        heartTimer.text = string.Empty;
        Invoke("RefreshText", 0.5f);
    }

    public void RefreshText()
    {
        GetStarsCoins();
        sunlight = StaticManager.sunlight;
        maxSunlight = StaticManager.maxsunlight;
        chargeTime = StaticManager.chargeTime;

        MyLocalization myLocalization = Singleton<MyLocalization>.Instance;

        // A full count stops any running countdown before the mode checks.
        if (sunlight >= maxSunlight)
        {
            ontimer = false;
        }

        if (StaticManager.sunlightitem == (int)SunlightItem.Infinite)
        {
            heartText.text = string.Empty;
            heartInfinte.SetActive(true);
            heartTimer.text = myLocalization.Get("Unlimited").text;
        }
        else if (StaticManager.sunlightitem == (int)SunlightItem.FreeInfinite)
        {
            System.DateTime itemendtime = StaticManager.itemEndTime;
            System.DateTime nowtime = System.DateTime.Now;
            System.TimeSpan subtime = itemendtime - nowtime;
            int seconds = (int)(float.Parse(subtime.TotalSeconds.ToString()));

            heartText.text = string.Empty;
            heartInfinte.SetActive(true);
            // More than a day left shows a day count, with the label chosen by number: 1 uses Day,
            // 2 to 4 use Days, 5 or more use Days2. For example, 200000 s is 2 days.
            if(seconds > 86400)
            {
                int day = seconds / 86400;
                if (day == 1)
                {
                    heartTimer.text = day + " " + myLocalization.Get("Day").text;
                }
                else if (day < 5)
                {
                    heartTimer.text = day + " " + myLocalization.Get("Days").text;
                }
                else
                {
                    heartTimer.text = day + " " + myLocalization.Get("Days2").text;
                }
            }
            else if(seconds <= 86400 && seconds > 0)
            {
                // Within the last day, the display becomes an hh:mm:ss countdown in Free mode.
                tempcount = seconds;
                timerStatus = Timer.Free;
                StartTimer();
            }
            else if (seconds <= 0)
            {
                // Expired time switches the mode back to On and redraws once through that branch.
                StaticManager.sunlightitem = (int)SunlightItem.On;
                RefreshText();
            }
        }
        else if(StaticManager.sunlightitem == (int)SunlightItem.On)
        {
            heartText.text = sunlight.ToString();
            heartInfinte.SetActive(false);

            if (sunlight >= maxSunlight)
            {
                heartTimer.text = myLocalization.Get("FULL").text;
            }
            else
            {
                System.DateTime lasttime = PreferencesManager.GetLastPlayTime();
                System.DateTime nowtime = System.DateTime.Now;
                System.TimeSpan subtime = nowtime - lasttime;
                int seconds = (int)(float.Parse(subtime.TotalSeconds.ToString()));

                // Seconds left in the current charge period: chargeTime 1200 with 1500 s elapsed
                // gives 1200 - 300 = 900.
                int subseconds = chargeTime - (seconds % chargeTime);

                tempcount = subseconds;
                timerStatus = Timer.Recharge;
                StartTimer();
            }
        }
    }

    void StartTimer()
    {
        // A running countdown is left alone, so a later RefreshText only updates tempcount and
        // timerStatus for it to pick up.
        if (!ontimer)
        {
            ontimer = true;
            StopCoroutine("TimeCount");
            gameObject.SendMessage("TimeCount");
        }
    }

    /// <summary>
    /// Runs while ontimer is true, ticking tempcount down once per second. The text is written only
    /// while ontimer still holds, so a stop during the wait leaves the label untouched.
    /// </summary>
    IEnumerator TimeCount()
    {
        while (ontimer)
        {
            yield return new WaitForSeconds(1);
            tempcount--;

            if (tempcount > 0)
            {
                if (timerStatus == Timer.Recharge)
                {
                    int min = tempcount / 60;
                    int sec = tempcount % 60;

                    if (ontimer)
                    {
                        heartTimer.text = min.ToString("D2") + ":" + sec.ToString("D2");
                    }
                }
                else
                {
                    // Free mode counts hours too: 3725 s shows 01:02:05.
                    int hour_item = tempcount / 3600;
                    int min_item = (tempcount % 3600) / 60;
                    int sec_item = (tempcount % 3600) % 60;

                    if (ontimer)
                    {
                        heartTimer.text = hour_item.ToString("D2") + ":" + min_item.ToString("D2") + ":" + sec_item.ToString("D2");
                    }
                }

            }
            else
            {
                // At zero, a recharge adds one sunlight, advances the stored last play time by one
                // period to match, and starts the next period. A Free countdown ending refills to
                // the maximum and stops.
                if (timerStatus == Timer.Recharge)
                {
                    AddHeart(1);
                    PreferencesManager.SetLastPlayTime(PreferencesManager.GetLastPlayTime()+System.TimeSpan.FromSeconds(chargeTime));

                    if (ontimer)
                    {
                        heartTimer.text = "00:00";
                    }
                    tempcount = chargeTime;
                }
                else
                {
                    Initialize();
                    ontimer = false;
                }

            }
        }
        ontimer = false;
    }

    /// <summary>
    /// Writes maxSunlight to preferences and the label, shows FULL and clears the countdown value.
    /// </summary>
    void Initialize()
    {
        ontimer = false;
        PreferencesManager.SetSunlight(maxSunlight);
        sunlight = maxSunlight;
        heartText.text = sunlight.ToString();
        heartInfinte.SetActive(false);
        heartTimer.text = Singleton<MyLocalization>.Instance.Get("FULL").text;
        tempcount = 0;
    }

    void AddHeart(int amount)
    {
        // Adding when already full writes nothing; otherwise the sum is capped, e.g. 4 + 3 with
        // max 5 stores 5. The count is then re-read from preferences.
        if (sunlight < maxSunlight)
        {
            PreferencesManager.SetSunlight(System.Math.Min(amount + sunlight, maxSunlight));
        }

        sunlight = PreferencesManager.GetSunlight();
        heartText.text = sunlight.ToString();
        heartInfinte.SetActive(false);

        // Reaching full ends the countdown and redraws a second later.
        if (sunlight >= maxSunlight)
        {
            ontimer = false;
            Invoke("RefreshText", 1f);
        }
    }

    public void UseHeart()
    {
        if (StaticManager.sunlightitem == (int)SunlightItem.On)
        {
            if (sunlight > 0)
            {
                sunlight--;
                PreferencesManager.SetSunlight(sunlight);
            }

            // Only the use that drops the count from full (e.g. 5 to 4 with max 5) stores a new
            // last play time and redraws.
            if (sunlight == maxSunlight - 1)
            {
                PreferencesManager.SetLastPlayTime();
                RefreshText();
            }

            // The notification is scheduled one second later, after RefreshText may have started
            // the countdown.
            Invoke("CheckAlarm", 1f);

            heartText.text = sunlight.ToString();
            heartInfinte.SetActive(false);
        }
    }

    /// <summary>
    /// On resume, the away-time catch-up runs again.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            EndSetting();
        }
    }

    void GetStarsCoins()
    {
        int star = 0;
        // Sums only the positive scores of the first 106 entries and publishes the total to
        // StaticManager.star. The fixed total is wrapped in a color tag.
        for (int i = 0; i < 106; ++i)
        {
            int score = StaticManager.levelscore[i];
            if (score > 0)
            {
                star += score;
            }
        }

        starText.text = string.Format("{0} / [FFFF56]{1}[-]", star, totalStar);
        StaticManager.star = star;

        coinText.Play(StaticManager.coin);
    }

    void CheckAlarm()
    {
        Notification.CancelNotification(1);
        if (ontimer)
        {
            // Notification 1 is cancelled each time and rescheduled only while the countdown runs.
            // It fires after every missing sunlight but the current one takes chargeTime, plus
            // what is left of the current period: max 5, sunlight 2, chargeTime 1200 and tempcount
            // 300 give 2*1200 + 300 = 2700 s.
            int totalsec = ((maxSunlight - sunlight - 1) * chargeTime) + tempcount;
            Notification.ClearNotification();
            PushManager.CombackNoti();
            Notification.ScheduleLocalNotification(1, 1, Localization.Get("Chlory Title"), Localization.Get("Chlory Title"), Localization.Get("Full Sunlight Noti"), "chloy_system_icon", null, System.DateTime.Now.AddSeconds(totalsec));
        }
    }

    public enum Timer
    {
        Free,
        Recharge
    }
}
