/*
 * Holds a map id and its coin reward; a map counts as rewarding only when the reward is above
 * zero.
 */
using UnityEngine;

public class MapData
{
    public int id;
    public double rewardCoin;

    public bool HasReward()
    {
        return rewardCoin > 0;
    }
}
