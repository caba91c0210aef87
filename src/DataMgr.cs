/*
 * Loads GameData from the Data/GameData JSON resource and builds one SceneDatas per map, so a map
 * id indexes both the map configs and the scene data. Each SceneDatas holds a map's saved Seats,
 * Lifts and Price stats, all maps sharing the per-type configs.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class DataMgr : Singleton<DataMgr>
{
    public GameData data;
    private List<SceneDatas> sceneDatas = new List<SceneDatas>();

    public DataMgr()
    {
        data = JsonConvert.DeserializeObject<GameData>(Resources.Load<TextAsset>("Data/GameData").text);
        for (int i = 0; i < data.maps.Count; i++)
        {
            sceneDatas.Add(new SceneDatas(i, data));
        }
    }

    public SceneDatas GetDatasFromScene(int mapId)
    {
        // Map ids must lie in 0 to maps.Count - 1; List indexing throws otherwise.
        return sceneDatas[mapId];
    }

    public SceneDatas GetCurrentDatas()
    {
        return GetDatasFromScene(Singleton<MapMgr>.Instance.CurrentMapId);
    }

    public MapConfig GetMapConfig(int mapId)
    {
        return data.maps[mapId];
    }
}

public class SceneDatas
{
    public BaseData customersData;
    public BaseData liftData;
    public BaseData ticketData;

    public SceneDatas(int mapId, GameData data)
    {
        // Save keys include the map id, e.g. Data1_Seats, so each map levels up separately.
        customersData = new BaseData(DataType.Seats, "Data" + mapId + "_Seats", data.datas[DataType.Seats]);
        liftData = new BaseData(DataType.Lifts, "Data" + mapId + "_Lifts", data.datas[DataType.Lifts]);
        ticketData = new BaseData(DataType.Price, "Data" + mapId + "_Price", data.datas[DataType.Price]);
    }
}

public class GameData
{
    public double startGold;
    /// <summary>
    /// Used as a divisor by BaseData, so it must not be zero.
    /// </summary>
    public int levelsPerBigLevel;
    public int maxLevel;
    public float boxTime;
    public List<double> gradeExp;
    public Dictionary<DataType, DataConfig> datas;
    public List<MapConfig> maps;
}

public class MapConfig
{
    public string sprite;
    public int unlockGrade;
    public double rewardCoin;
    public List<DataConfig> ornaments;
    public List<DataConfig> facilities;
    public float walkSpeed;
    public float slideSpeed;
    public float slideMaxSpeed;
    public float fallSpeed;
    public float inWaterSpeed;
    public float swimmingSpeed;
}
