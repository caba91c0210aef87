/*
 * Builds one saved BaseData per facility of every map, keyed like Facility0_2 for map 0's third
 * facility.
 */
using System.Collections.Generic;
using UnityEngine;

public class FacilityMgr : Singleton<FacilityMgr>
{
    private List<List<BaseData>> items = new List<List<BaseData>>();

    public FacilityMgr()
    {
        var maps = Singleton<DataMgr>.Instance.data.maps;
        for (int m = 0; m < maps.Count; m++)
        {
            var list = new List<BaseData>();
            for (int i = 0; i < maps[m].facilities.Count; i++)
            {
                list.Add(new BaseData(DataType.Facility, "Facility" + m + "_" + i, maps[m].facilities[i]));
            }
            items.Add(list);
        }
    }

    public bool HasSomeUpgrade(int mapId)
    {
        // True when any of the map's facilities is below max and affordable; a map with none gives
        // false.
        return items[mapId].Exists(d => d.CanUpgrade());
    }
}
