/*
 * Keeps a reward counter and the timestamp of the first Init for a singleton MonoBehaviour. Both
 * values are written through LocalSave on every set and read back in Init. GetLevelRange groups
 * the current grade from GradeMgr into a block of levels shown as "start-end".
 */
using UnityEngine;

public class GpLog : SingletonMonoBehavior<GpLog>
{
    string REWARD_COUNT_KEY = "RewardCountKey";
    int m_rewardCount;
    const string FIRST_TIME_KEY = "FirstTimeKey";
    long m_firstTime;

    /// <summary>
    /// The setter saves on every assignment, while Init writes the backing field directly, so
    /// loading does not save again.
    /// </summary>
    public int RewardCount
    {
        get { return m_rewardCount; }
        set
        {
            m_rewardCount = value;
            LocalSave.SetInt(REWARD_COUNT_KEY, m_rewardCount);

            switch (m_rewardCount)
            {
                case 10:
                    TimeLimt(24);
                    TimeLimt(48);
                    break;
                case 15:
                    TimeLimt(72);
                    break;
            }
        }
    }

    long FirstTime
    {
        get { return m_firstTime; }
        set
        {
            m_firstTime = value;
            LocalSave.SetString(FIRST_TIME_KEY, value.ToString());
        }
    }

    /// <summary>
    /// True while the timestamp difference since FirstTime is at most time*60*60; for example, 24
    /// gives a limit of 86400.
    /// </summary>
    bool TimeLimt(int time)
    {
        return (TimeMgr.GetTimeStamp(true) - FirstTime) <= time * 60 * 60;
    }

    public void Init()
    {
        if (!LocalSave.HasKey(FIRST_TIME_KEY))
        {
            FirstTime = TimeMgr.GetTimeStamp(true);
        }
        else
        {
            // long.Parse throws if the stored text is not a number.
            m_firstTime = long.Parse(LocalSave.GetString(FIRST_TIME_KEY, TimeMgr.GetTimeStamp(true).ToString()));
        }

        m_rewardCount = LocalSave.GetInt(REWARD_COUNT_KEY, 0);
    }

    public string GetLevelRange()
    {
        int curGrade = GradeMgr.Instance.CurGrade;
        // Grades up to 20 use blocks of 5 and higher grades use blocks of 10. A grade on a block
        // boundary turns mod 0 into a full block, so it ends that block: 7 gives 6-10, 20 gives
        // 16-20 and 25 gives 21-30.
        int range = curGrade <= 20 ? 5 : 10;
        int mod = curGrade % range;
        mod = mod == 0 ? range : mod;
        int start = curGrade - mod + 1;
        int end = curGrade + (range - mod);
        return start + "-" + end;
    }
}
