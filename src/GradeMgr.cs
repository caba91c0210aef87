/*
 * Tracks the player's grade and exp, both saved. AddExp scales and stores exp and announces
 * CanGradeUp once when the need is first reached; the grade rises only on an OpenLevelCollect
 * message, which spends the need and keeps the rest.
 */
using System;
using UnityEngine;

public class GradeMgr : Singleton<GradeMgr>
{
    private const string GradeKey = "Grade";
    private const string ExpKey = "GradeExp";

    public int CurGrade { get; private set; }
    private double exp;

    public GradeMgr()
    {
        CurGrade = LocalSave.GetInt(GradeKey, 1);
        exp = double.Parse(LocalSave.GetString(ExpKey, "0"));
        Send.RegisterMsg(SendType.OpenLevelCollect, OnOpenLevelCollect);
    }

    // Exp needed to leave the current grade; grades past the table keep the last need
    public double GetNeedExp()
    {
        var table = Singleton<DataMgr>.Instance.data.gradeExp;
        // Three entries and grade 5 give index min(4, 2) = 2.
        return table[Math.Min(CurGrade - 1, table.Count - 1)];
    }

    public bool CanGradeUp()
    {
        return exp >= GetNeedExp();
    }

    public float GradeProgress()
    {
        return (float)Math.Min(1, exp / GetNeedExp());
    }

    public void AddExp(double v)
    {
        // Scaled by the reward manager's exp factor before anything is counted.
        v *= SingletonMonoBehavior<RewardMgr>.Instance.GetGlobalValue(RewardType.Exp);
        bool could = CanGradeUp();
        exp += v;
        LocalSave.SetString(ExpKey, exp.ToString());
        Send.SendMsg(SendType.ExpChange, v, GradeProgress());
        if (!could && CanGradeUp())
        {
            Send.SendMsg(SendType.CanGradeUp);
        }
    }

    private void OnOpenLevelCollect(params object[] objs)
    {
        if (!CanGradeUp())
        {
            return;
        }
        // Need 100 with 130 exp leaves 30 toward the next grade; the need is read before the grade
        // rises.
        exp -= GetNeedExp();
        CurGrade++;
        LocalSave.SetInt(GradeKey, CurGrade);
        LocalSave.SetString(ExpKey, exp.ToString());
        Send.SendMsg(SendType.GradeChange, CurGrade);
        Singleton<HBSDKMgr>.Instance.GetLvRewardConfig(CurGrade);
    }
}
