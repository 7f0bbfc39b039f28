/*
 * Decides whether an unlock is met and describes what it needs. In threshold mode every statistic
 * must reach its minimum; in save-data mode one saved boolean decides. For requirements shown
 * after unlocking, initializeUnlockReqs records the current state under a name-based save key.
 * isFirstTimeUnlocked then reports true exactly once, when that record is false and the
 * requirement has become met.
 */
using UnityEngine;

public class UnlockRequirement : MonoBehaviour
{
    /// <summary>
    /// Minimum lifetime statistics, each compared with &gt;= against the matching Statistik total.
    /// </summary>
    [Header("Normal Unlock Stuff")]
    public int totalCashCollected;
    public int totalEnemiesKilled;
    public int totalOilBarrelsDestroyed;
    public int totalLevelsCompleted;
    public int totalHostagesFreed;
    public int totalGeneratorsDestroyed;
    public float totalDamageTaken;
    public float totalTimePlayed;
    public int totalBossesKilled;
    [Header("Save Data Unlock Stuff")]
    public bool isSaveDataString;
    public string saveDataString;
    public string customUnlockMessage;
    [Header("General")]
    public bool showAfterUnlocked;

    public bool isUnlocked()
    {
        if (MainUIHandler.instance.HACK_GANZ_VIEL_GELD)
        {
            return true;
        }
        Statistik stat = PFGameHandler.instance.statistikObject;
        if (isSaveDataString)
        {
            // Save-data mode ignores every numeric threshold.
            return PFSaveData.instance.getValue<bool>(saveDataString);
        }
        // All nine must hold; a threshold left at 0 is met by any count of 0 or more.
        return (stat.totalCashCollected >= totalCashCollected) &&
               (stat.totalEnemiesKilled >= totalEnemiesKilled) &&
               (stat.totalOilBarrelsDestroyed >= totalOilBarrelsDestroyed) &&
               (stat.totalLevelsCompleted >= totalLevelsCompleted) &&
               (stat.totalHostagesFreed >= totalHostagesFreed) &&
               (stat.totalGeneratorsDestroyed >= totalGeneratorsDestroyed) &&
               (stat.totalDamageTaken >= totalDamageTaken) &&
               (stat.totalTimePlayed >= totalTimePlayed) &&
               (stat.totalBossesKilled >= totalBossesKilled);
    }

    public void initializeUnlockReqs()
    {
        if (showAfterUnlocked)
        {
            // Seeds the record with the current state, so requirements already met at this point
            // are never reported as new.
            PFSaveData.instance.saveValue("unlockReqFirstTime_" + name, isUnlocked());
        }
    }

    public bool isFirstTimeUnlocked()
    {
        if (!showAfterUnlocked)
        {
            return false;
        }
        bool firstSavedValue = PFSaveData.instance.getValue<bool>("unlockReqFirstTime_" + name);
        // Saving true before returning makes later calls return false, so the first-unlock notice
        // fires once per save.
        if (firstSavedValue == false && isUnlocked())
        {
            PFSaveData.instance.saveValue("unlockReqFirstTime_" + name, true);
            return true;
        }
        return false;
    }

    public string getUnlockMessage()
    {
        string stringerName = string.Empty;
        if (isSaveDataString)
        {
            stringerName = customUnlockMessage;
        }
        else
        {
            // Each nonzero threshold overwrites the earlier text, so only the last in this order
            // shows: cash 100 with bosses 2 gives "Kill at least 2 bosses!". With none set, the
            // result is empty.
            if (totalCashCollected > 0)
            {
                stringerName = "Collect " + totalCashCollected + "$";
            }
            if (totalEnemiesKilled > 0)
            {
                stringerName = "Kill at least " + totalEnemiesKilled + " enemies!";
            }
            if (totalOilBarrelsDestroyed > 0)
            {
                stringerName = "Destroy at least " + totalOilBarrelsDestroyed + " oil barrels!";
            }
            if (totalLevelsCompleted > 0)
            {
                stringerName = "Complete at least " + totalLevelsCompleted + " levels!";
            }
            if (totalHostagesFreed > 0)
            {
                stringerName = "Free at least " + totalHostagesFreed + " hostages!";
            }
            if (totalGeneratorsDestroyed > 0)
            {
                stringerName = "Destroy at least " + totalGeneratorsDestroyed + " generators!";
            }
            if (totalDamageTaken > 0)
            {
                stringerName = "Take at least " + totalDamageTaken + " hearts of damage!";
            }
            if (totalTimePlayed > 0)
            {
                stringerName = "Play at least " + getTime(totalTimePlayed) + " of PixelForce!";
            }
            if (totalBossesKilled > 0)
            {
                stringerName = "Kill at least " + totalBossesKilled + " bosses!";
            }
        }
        return stringerName;
    }

    private string getTime(float timeLeft)
    {
        // The time is in seconds and formats as minutes, seconds and hundredths. TimeSpan.Minutes
        // is only the 0-59 part, so 3725.5 s gives "02:05:50".
        System.TimeSpan TimeSpan = System.TimeSpan.FromSeconds(timeLeft);

        string elapsedTime = string.Format("{0:D2}:{1:D2}:{2:00}", TimeSpan.Minutes, TimeSpan.Seconds, TimeSpan.Milliseconds / 10);

        // Zero or negative time returns fixed zeros instead of the formatted text.
        if (timeLeft <= 0f)
        {
            return "00:00:00";
        }
        else
        {
            return elapsedTime;
        }
    }
}
