/*
 * Keeps four independent countdowns (beginner, weekend, gold gift and battle gift) in whole
 * seconds against server time, with all state held in static fields. Each getter works only once
 * ServerTime has synced. On its first synced call it records the start second. After that it
 * computes start + duration − now, clamps the result to [0, duration], caches it and returns it.
 * Before the sync it returns the cached value unchanged. Each reset method restarts its countdown
 * from the current server second.
 */
using UnityEngine;

public class GiftTimeCount : MonoBehaviour
{
    /// <summary>
    /// Durations are in seconds. Each *Left field caches the last remaining value and is what
    /// callers get before sync. A *FirstTime of 0 means the countdown has not been started yet.
    /// </summary>
    private static int beginnerTime = 600;
    private static int weekendTime = 3540;
    private static int goldGiftTime = 600;
    private static int battleGiftTime = 600;
    private static int beginnerTimeLeft = 600;
    private static int weekendTimeLeft = 3540;
    private static int goldGiftTimeLeft = 600;
    private static int battleGiftTimeLeft = 600;
    private static int beginnerFirstTime = 0;
    private static int weekendFirstTime = 0;
    private static int goldGiftFirstTime = 0;
    private static int battleGiftFirstTime = 0;

    public static int GetBeginnerTime()
    {
        // Before the sync this returns the cached remaining time and does not set the start, so
        // the countdown only begins with the first synced call.
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return beginnerTimeLeft;
        }
        // Example: start 1000, duration 600, now 1250 gives 350. At now 1700 the raw value is −100
        // and the clamp holds it at 0. If the clock reads earlier than the start, the clamp caps
        // it at 600.
        if (beginnerFirstTime == 0) beginnerFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        int currTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        beginnerTimeLeft = beginnerFirstTime + beginnerTime - currTime;
        beginnerTimeLeft = Mathf.Clamp(beginnerTimeLeft, 0, beginnerTime);
        return beginnerTimeLeft;
    }

    public static int GetWeekendTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return weekendTimeLeft;
        }
        if (weekendFirstTime == 0) weekendFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        int currTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        weekendTimeLeft = weekendFirstTime + weekendTime - currTime;
        weekendTimeLeft = Mathf.Clamp(weekendTimeLeft, 0, weekendTime);
        return weekendTimeLeft;
    }

    public static int GetGoldGiftTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return goldGiftTimeLeft;
        }
        if (goldGiftFirstTime == 0) goldGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        int currTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        goldGiftTimeLeft = goldGiftFirstTime + goldGiftTime - currTime;
        goldGiftTimeLeft = Mathf.Clamp(goldGiftTimeLeft, 0, goldGiftTime);
        return goldGiftTimeLeft;
    }

    public static int GetBattleGiftTime()
    {
        if (!ServerTime.Instance.syncTimeFlag)
        {
            return battleGiftTimeLeft;
        }
        if (battleGiftFirstTime == 0) battleGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        int currTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
        battleGiftTimeLeft = battleGiftFirstTime + battleGiftTime - currTime;
        battleGiftTimeLeft = Mathf.Clamp(battleGiftTimeLeft, 0, battleGiftTime);
        return battleGiftTimeLeft;
    }

    /// <summary>
    /// Sets the cached value back to the full duration, so callers still get a full timer before
    /// sync. The start is overwritten with the current server second even if one was already set.
    /// </summary>
    public static void ResetBeginnerTime()
    {
        beginnerTimeLeft = beginnerTime;
        beginnerFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }

    public static void ResetWeekendTime()
    {
        weekendTimeLeft = weekendTime;
        weekendFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }

    public static void ResetGoldGiftTime()
    {
        goldGiftTimeLeft = goldGiftTime;
        goldGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }

    public static void ResetBattleGiftTime()
    {
        battleGiftTimeLeft = battleGiftTime;
        battleGiftFirstTime = (int)(ServerTime.Instance.GetTime().currenttimemillis() / 1000);
    }
}
