/*
 * One upgradable stat whose level is saved under its own key; cost, value and progress all derive
 * from that level and a DataConfig. Levels group into big levels of GameData.levelsPerBigLevel,
 * and TryUpgrade pays gold before LevelUp announces the change.
 */
using System;
using UnityEngine;

public class BaseData
{
    public DataType dataType;
    private string key;
    private DataConfig config;
    private int level;

    public BaseData(DataType type, string saveKey, DataConfig cfg)
    {
        dataType = type;
        key = saveKey;
        config = cfg;
        level = LocalSave.GetInt(key);
    }

    public int Level
    {
        get { return level; }
        // Every write also saves the level, so it survives a restart.
        private set
        {
            level = value;
            LocalSave.SetInt(key, value);
        }
    }

    public int BigLevel
    {
        get { return Level / Singleton<DataMgr>.Instance.data.levelsPerBigLevel; }
    }

    public double GetCost()
    {
        // Grows geometrically: baseCost 10, growth 1.15 and level 2 give floor(13.225) = 13.
        return Math.Floor(config.baseCost * Math.Pow(config.growth, Level));
    }

    public bool IsMax()
    {
        return Level >= Singleton<DataMgr>.Instance.data.maxLevel;
    }

    public bool CanUpgrade()
    {
        return !IsMax() && Singleton<CurrencyMgr>.Instance.Gold >= GetCost();
    }

    // Progress inside the current big level, 0..1
    public float GetExp()
    {
        int per = Singleton<DataMgr>.Instance.data.levelsPerBigLevel;
        // With 10 levels per big level, level 23 gives 3/10 = 0.3.
        return (float)(Level % per) / per;
    }

    public double GetValue()
    {
        // Value 1, valueStep 0.1, bigStep 1, level 23 with 10 per big level: 1 + 2.3 + 2 = 5.3.
        return config.value + config.valueStep * Level + config.bigStep * BigLevel;
    }

    public string GetAttributeDes()
    {
        switch (dataType)
        {
            case DataType.Price:
                return ToolMgr.GetCoinString(GetValue());
            case DataType.Lifts:
                return "x" + GetValue().ToString("0.00");
            default:
                return GetValue().ToString();
        }
    }

    public void TryUpgrade()
    {
        if (CanUpgrade())
        {
            // The cost is taken before the level rises, so it is the current level's price.
            Singleton<CurrencyMgr>.Instance.AddGold(-GetCost());
            LevelUp();
        }
    }

    public void LevelUp()
    {
        int big = BigLevel;
        Level++;
        Send.SendMsg(SendType.DataInfoChange, this);
        // Crossing a big-level boundary, such as level 9 to 10 with 10 per big level, also sends
        // DataInfoAttributeChange.
        if (BigLevel > big)
        {
            Send.SendMsg(SendType.DataInfoAttributeChange, this);
        }
    }
}

public class DataConfig
{
    public double baseCost;
    public double growth;
    public double value;
    public double valueStep;
    public double bigStep;
}
