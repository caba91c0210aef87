/*
 * Reports an ad click to the SDK with the reward type's name.
 */
using UnityEngine;

public class GameAnalytics : Singleton<GameAnalytics>
{
    public void LogAdClick(RewardADType type)
    {
        Singleton<HBSDKMgr>.Instance.SendEvent("AdClick", "{'source':'" + type + "'}");
    }
}
