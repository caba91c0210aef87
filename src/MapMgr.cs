/*
 * Tracks the current map and which maps are unlocked, both persisted through LocalSave, and
 * broadcasts changes through Send; map names and rewards come from DataMgr's map config.
 */
using UnityEngine;

public class MapMgr : Singleton<MapMgr>
{
    private const string MapKey = "CurrentMapId";

    public int CurrentMapId { get; private set; }

    public MapMgr()
    {
        // With nothing saved this is 0.
        CurrentMapId = LocalSave.GetInt(MapKey);
    }

    public string GetMapName(int id)
    {
        return Singleton<DataMgr>.Instance.GetMapConfig(id).sprite;
    }

    public MapData GetMapDataByMapId(int id)
    {
        return new MapData { id = id, rewardCoin = Singleton<DataMgr>.Instance.GetMapConfig(id).rewardCoin };
    }

    public bool IsMapUnLocked(int id)
    {
        // Map 0 counts as unlocked with no saved flag; any other map needs its saved flag, e.g.
        // map 3 reads the key MapUnlock_3.
        return id == 0 || LocalSave.GetBool("MapUnlock_" + id);
    }

    // A locked map whose unlock grade is reached
    public bool HasSomeUnlock()
    {
        var maps = Singleton<DataMgr>.Instance.data.maps;
        for (int i = 0; i < maps.Count; i++)
        {
            // The loop index serves as the map id, so ids here are positions in data.maps.
            if (!IsMapUnLocked(i) && Singleton<GradeMgr>.Instance.CurGrade >= maps[i].unlockGrade)
            {
                return true;
            }
        }
        return false;
    }

    public void UnlockMap(int id)
    {
        LocalSave.SetBool("MapUnlock_" + id, true);
        // Listeners of UpgradeDataChange get the unlocked id.
        Send.SendMsg(SendType.UpgradeDataChange, id);
    }

    public void ChangeMap(int id)
    {
        CurrentMapId = id;
        LocalSave.SetInt(MapKey, id);
        Send.SendMsg(SendType.MapChange, id);
    }
}
