/*
 * Grants Steam achievements from gameplay events. Static helpers check a value against fixed
 * thresholds and, for each threshold reached, find this component on the scene object named
 * "Steam" and pass the key to GiveAch, which sets the achievement and stores stats through
 * SteamUserStats. If that object or component is absent, nothing happens. addToTimerParcels adds
 * entries to a rolling one-minute window in timerProcessPackage, which Update ages once per second
 * and rewards by size.
 */
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;

public class Achiement : MonoBehaviour
{
    public CGameID m_GameID;
    public AppId_t appID;
    /// <summary>
    /// Seconds until the next one-second tick; it starts at 0, so the first Update runs a tick at
    /// once.
    /// </summary>
    private float timeToChill = 0;

    /// <summary>
    /// Serializable so Unity can serialize and show the public list of entries in the Inspector.
    /// </summary>
    [System.Serializable]
    public class TimerProcessPackage
    {
        /// <summary>
        /// Ticks left before this entry expires; each tick subtracts 1, so a new entry lasts 60
        /// ticks, about 60 seconds.
        /// </summary>
        public float time;
        public TimerProcessPackage()
        {
            time = 60;
        }
    }

    public List<TimerProcessPackage> timerProcessPackage = new List<TimerProcessPackage>();

    private void Start()
    {
        appID = SteamUtils.GetAppID();
        m_GameID = new CGameID(SteamUtils.GetAppID());
    }

    private void Update()
    {
        // After a tick the countdown is set to 1, and later frames subtract Time.deltaTime until
        // it reaches zero or below, giving roughly one tick per second.
        if (timeToChill <= 0)
        {
            timeToChill = 1;
            // Expired entries are collected first and removed after the loop, because removing
            // from a List inside a foreach over it throws InvalidOperationException.
            List<TimerProcessPackage> listToRemove = new List<TimerProcessPackage>();
            foreach (var item in timerProcessPackage)
            {
                item.time--;
                if (item.time <= 0)
                {
                    listToRemove.Add(item);
                }
            }

            foreach (var item in listToRemove)
            {
                timerProcessPackage.Remove(item);
            }

            // Count is the number of parcels added in about the last 60 seconds. Thresholds are
            // checked independently, so 25 entries grant both 60_sec_10 and 60_sec_20, and both
            // are sent again on every tick while the count stays that high.
            if (timerProcessPackage.Count >= 10)
            {
                GiveAch("60_sec_10");
            }

            if (timerProcessPackage.Count >= 20)
            {
                GiveAch("60_sec_20");
            }

            if (timerProcessPackage.Count >= 30)
            {
                GiveAch("60_sec_30");
            }
            // 300 or more packages in work grant both this achievement and the next.
            if (LevelSettings.AllPackagesInWork != null && LevelSettings.AllPackagesInWork.Count >= 100)
            {
                GiveAch("stuff_work");
            }

            if (LevelSettings.AllPackagesInWork != null && LevelSettings.AllPackagesInWork.Count >= 300)
            {
                GiveAch("stuff_work_300");
            }
        }
        else
        {
            timeToChill -= Time.deltaTime;
        }
    }

    public void GiveAch(string Ach)
    {
        // Any exception from the Steam calls is caught and discarded, so the calling frame carries
        // on.
        try
        {
            SteamUserStats.SetAchievement(Ach);
            SteamUserStats.StoreStats();
        }
        catch
        {
        }

    }
    static void SetAchievement(string Ach)
    {
        // Static callers have no instance, so they reach the component through the scene object
        // named "Steam".
        GameObject st = GameObject.Find("Steam");
        if (st == null)
        {
            return;
        }

        if (st != null)
        {
            var ach = st.GetComponent<Achiement>();
            if (ach != null)
            {
                ach.GiveAch(Ach);
            }
        }
    }
    internal static void CheckForAchievementCountProcessed(int Count)
    {


        // Thresholds are cumulative: a count of 150 grants 1_box, 10_box and 100_box in one call.
        if (Count >= 1)
        {
            SetAchievement("1_box");
        }

        if (Count >= 10)
        {
            SetAchievement("10_box");
        }

        if (Count >= 100)
        {
            SetAchievement("100_box");
        }

        if (Count >= 1000)
        {
            SetAchievement("1000_box");
        }

        if (Count >= 10000)
        {
            SetAchievement("10000_box");
        }
    }

    internal static void addToTimerParcels()
    {
        // Uses the same lookup as SetAchievement; each call adds one 60-tick entry to the window
        // counted in Update.
        GameObject st = GameObject.Find("Steam");
        if (st == null)
        {
            return;
        }
        if (st != null)
        {
            var ach = st.GetComponent<Achiement>();
            if (ach != null)
            {
                ach.timerProcessPackage.Add(new TimerProcessPackage());
            }
        }
    }

    internal static void DropToDistance(float Distance)
    {
        // A distance of 21 passes the 13 and 20 thresholds, granting throw_small and throw_medium.
        if (Distance >= 13)
        {
            SetAchievement("throw_small");
        }
        if (Distance >= 20)
        {
            SetAchievement("throw_medium");
        }
        if (Distance >= 26)
        {
            SetAchievement("throw_large");
        }
    }

    internal static void CheckForMoneyEndLvl(int addForBoxes)
    {
        if (addForBoxes >= 500)
        {
            SetAchievement("money_500");
        }
        if (addForBoxes >= 650)
        {
            SetAchievement("money_650");
        }
        if (addForBoxes >= 800)
        {
            SetAchievement("money_800");
        }
    }

    internal static void LastLvl()
    {
        SetAchievement("last_level_complite");
    }
    internal static void FirstLvl()
    {
        SetAchievement("1_level_complite");
    }
    internal static void CheckForAchievementCountProcessedError(int Count)
    {
        if (Count >= 10)
        {
            SetAchievement("processed_package_with_error_10");
        }
        if (Count >= 100)
        {
            SetAchievement("processed_package_with_error_100");
        }
        if (Count >= 1000)
        {
            SetAchievement("processed_package_with_error_1000");
        }
    }
}
