/*
 * Regrows lives over wall-clock time. The time the last life was added is stored as epoch seconds
 * in PlayerPrefs under a key for each save slot. A tick every second compares it with the current
 * time, grants any whole intervals that have passed and refreshes the countdown text. TakeLife
 * spends a life, and GiveLife adds lives capped at 10. Lives are held and saved on the player's
 * CharacterData.
 */
using UnityEngine;
using Assets.Scripts.util;

public class LifeLogic : MonoBehaviour
{
    /// <summary>
    /// The interval is in seconds, so 36000 is ten hours per life.
    /// </summary>
    public int timeForNewLife = 36000;

    public void Start()
    {
        InvokeRepeating("LiveTimeTick", 1, 1);
    }

    private void LiveTimeTick()
    {
        timeLeftStringRepresentation = getStringRepresentationFromSeconds();

        int currTime = DeviceUtil.GetEpochTimeInSeconds();
        if (currTime >= GetLastTimeLifeWasAdded() + timeForNewLife)
        {
            // For example, with last 1000, now 80000 and an interval of 36000, 79000 / 36000 gives
            // 2 lives, and the stamp becomes 1000 + 72000 = 73000.
            int amountofTimesWeCanGiveLifeToPlayer = (int) (DeviceUtil.GetEpochTimeInSeconds() - GetLastTimeLifeWasAdded()) / timeForNewLife;
            Debug.Log("User will be given " + amountofTimesWeCanGiveLifeToPlayer + " lives.");
            // GiveLife stamps the current time, so the old stamp is read before the call and that
            // stamp is then overwritten on the next line.
            int lastTime = GetLastTimeLifeWasAdded();
            GiveLife(amountofTimesWeCanGiveLifeToPlayer);
            // The part of an interval run since the last whole one counts toward the next life.
            SetLastTimeLifeWasAdded(lastTime + amountofTimesWeCanGiveLifeToPlayer * timeForNewLife);

            Debug.Log("Enough time has passed, extra life is given! User now has " + Locator.GetPlayerCharacterData().lives + " lives");
        }
    }

    private string getStringRepresentationFromSeconds()
    {
        // The remaining time is the stamp plus the interval minus now.
        System.TimeSpan t = System.TimeSpan.FromSeconds(GetLastTimeLifeWasAdded() + timeForNewLife - DeviceUtil.GetEpochTimeInSeconds());

        // TotalHours keeps counts above 24 as hours, so 30 hours shows as 30:00:00 rather than
        // rolling over into days.
        return ((int)t.TotalHours).ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
    }

    public bool TakeLife()
    {
        if (Locator.GetPlayerCharacterData().lives > 0)
        {
            Locator.GetPlayerCharacterData().lives -= 1;
            Locator.GetPlayerCharacterData().Save(true);
            Debug.Log("Life used, only has " + Locator.GetPlayerCharacterData().lives + " left");
            return true;
        }

        Debug.Log("User has no lives left.");
        return false;
    }

    public void GiveLife(int livesToGive)
    {
        int maxLives = 10;
        Debug.Log("Time to give life to user, user had this many lives : " + Locator.GetPlayerCharacterData().lives);
        // At or above the cap, no life is added and nothing is saved.
        if (Locator.GetPlayerCharacterData().lives < maxLives)
        {
            Locator.GetPlayerCharacterData().lives += livesToGive;

            if (Locator.GetPlayerCharacterData().lives > maxLives)
            {
                Locator.GetPlayerCharacterData().lives = maxLives;
            }


            Debug.Log("User now has this many lives: " + Locator.GetPlayerCharacterData().lives);
            Locator.GetPlayerCharacterData().Save(true);
        }

        // The timer restarts even when already at the cap, so no whole interval is banked while
        // lives are full; LiveTimeTick then keeps the part of an interval already run.
        SetLastTimeLifeWasAdded(DeviceUtil.GetEpochTimeInSeconds());

        Debug.Log("We save the last time user got life to: " + DeviceUtil.GetEpochTimeInSeconds());
    }

    public void SetLastTimeLifeWasAdded(int currTime)
    {
        PlayerPrefs.SetInt("SaveSlot_" + Locator.GetPlayerCharacterData().savePosition.ToString() + "_last_time_life_added", currTime);
    }

    private int GetLastTimeLifeWasAdded()
    {
        // A missing key reads as 0, so the first tick grants a very large count, which GiveLife
        // caps at 10.
        return PlayerPrefs.GetInt("SaveSlot_" + Locator.GetPlayerCharacterData().savePosition.ToString() + "_last_time_life_added", 0);
    }

    public string timeLeftStringRepresentation = "";

}
