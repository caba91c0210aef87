/*
 * Runs timed effects per RewardType: while a type has time left its global value is 2, otherwise
 * 1. Adding time to a running effect extends it, and GlobalValueChange is sent when an effect
 * starts and when it runs out, but not when it is extended.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardMgr : SingletonMonoBehavior<RewardMgr>
{
    private Dictionary<RewardType, float> timeLeft = new Dictionary<RewardType, float>();

    public void AddReward(RewardType type, float seconds)
    {
        bool up = IsRewardUp(type);
        // E.g. 10 seconds left plus 30 gives 40; a type not running gets just 30.
        timeLeft[type] = (up ? timeLeft[type] : 0) + seconds;
        if (!up)
        {
            Send.SendMsg(SendType.GlobalValueChange, type);
        }
    }

    public bool IsRewardUp(RewardType type)
    {
        return timeLeft.ContainsKey(type);
    }

    public int GetGlobalValue(RewardType type)
    {
        return IsRewardUp(type) ? 2 : 1;
    }

    private void Update()
    {
        // Iterates a copy of the keys, since removing from the dictionary while enumerating it
        // would throw.
        foreach (RewardType type in new List<RewardType>(timeLeft.Keys))
        {
            timeLeft[type] -= Time.deltaTime;
            if (timeLeft[type] <= 0)
            {
                timeLeft.Remove(type);
                Send.SendMsg(SendType.GlobalValueChange, type);
            }
        }
    }
}
