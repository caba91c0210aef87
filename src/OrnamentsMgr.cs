/*
 * Builds, once at construction, one list of ornament data per map from DataMgr, and reports
 * whether any ornament of a map can be upgraded.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrnamentsMgr : Singleton<OrnamentsMgr>
{
    private List<List<BaseData>> items = new List<List<BaseData>>();

    public OrnamentsMgr()
    {
        var maps = Singleton<DataMgr>.Instance.data.maps;
        for (int m = 0; m < maps.Count; m++)
        {
            var list = new List<BaseData>();
            for (int i = 0; i < maps[m].ornaments.Count; i++)
            {
                // Each entry is keyed by map and index, e.g. map 1 ornament 2 gives "Ornament1_2".
                list.Add(new BaseData(DataType.Ornaments, "Ornament" + m + "_" + i, maps[m].ornaments[i]));
            }
            items.Add(list);
        }
    }

    public bool HasSomeUpgrade(int mapId)
    {
        // mapId is a position in the outer list and must be below the map count.
        return items[mapId].Exists(d => d.CanUpgrade());
    }
}
