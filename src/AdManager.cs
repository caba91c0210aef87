/*
 * Plays rewarded ads through the SDK under the reward type's name and hands that name to success;
 * interstitials go through HBMgr with the click-UI id.
 */
using System;
using UnityEngine;

public class AdManager : Singleton<AdManager>
{
    public void ShowReward(RewardADType type, Action<string> success, Action fail)
    {
        Singleton<HBSDKMgr>.Instance.ShowAd(type.ToString(), () => success(type.ToString()), fail);
    }

    public void ShowInterAD()
    {
        HBMgr.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI);
    }
}
