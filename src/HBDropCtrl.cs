/*
 * Spawns falling HB pickups into a fixed set of slots, one slot per child of the object passed to
 * Init. Update adds frame time toward a cooldown fetched from HBSDKMgr. When the cooldown elapses,
 * the first empty slot gets a pooled HBDropProxy. A pickup is freed when the RemoveHBDrop message
 * arrives or Remove is called; either path drops it from the active list and clears the slot that
 * points to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class HBDropCtrl : SingletonMonoBehavior<HBDropCtrl>
{
    List<HBDropPos> hbDropPosList = new List<HBDropPos>();
    List<HBDropProxy> dropList = new List<HBDropProxy>();
    GameObject go;
    long coolDownTime = 30;

    float curTime = 0;

    public void Init(GameObject _go)
    {
        go = _go;

        coolDownTime = HBSDKMgr.Instance.GetHBCD(HBCDType.DropHB);

        // Each direct child becomes one slot, so the child count caps how many pickups can exist
        // at once.
        foreach (Transform tf in go.transform)
        {
            hbDropPosList.Add(new HBDropPos(tf.gameObject));
        }

        InitMsg();
    }

    private void OnDestroy() {
        ClearMsg();
    }

    void InitMsg()
    {
         Send.RegisterMsg(SendType.RemoveHBDrop, RemoveHBDrop);
    }

    void ClearMsg()
    {
        Send.UnregisterMsg(SendType.RemoveHBDrop, RemoveHBDrop);
    }

    void RemoveHBDrop(object[] objs)
    {
        HBDropProxy p = (HBDropProxy)objs[0];
        Remove(p);
    }

    public void Update()
    {
        // The timer stops advancing while every slot is full. Before Init there are no slots, so
        // the check 0 < 0 blocks spawning.
        if (!CanSpawn())
        {
            return;
        }
        curTime = curTime + Time.deltaTime;

        if (curTime >= coolDownTime)
        {
            // The timer resets and the cooldown is read again even when SpawnHB spawns nothing,
            // for example when the fetched config has an empty configId.
            curTime = 0;

            coolDownTime = HBSDKMgr.Instance.GetHBCD(HBCDType.DropHB);
            SpawnHB();
        }
    }

    bool CanSpawn()
    {
        return dropList.Count < hbDropPosList.Count;
    }

    void SpawnHB()
    {
        HBDropPos pos = null;
        for (int i = 0; i < hbDropPosList.Count; i++)
        {
            if (hbDropPosList[i].hbDrop == null)
            {
                pos = hbDropPosList[i];
                break;
            }
        }

        if (pos != null)
        {
            HBConfig hBConfig = HBSDKMgr.Instance.GetHBConfig(HBSDKMgr.REWARD_ID_FLOAT);

            if (!string.IsNullOrEmpty(hBConfig.configId))
            {
                HBDropProxy p = Util.AddMissingComponent<HBDropProxy>(ObjectPool.Instance.Get("HB", "HBDrop", false));
                p.transform.SetParent(pos.go.transform);
                p.transform.localScale = Vector3.one;
                p.Init(hBConfig);
                p.SetPos();
                p.Drop();
                pos.hbDrop = p;
                dropList.Add(p);
            }
        }
    }

    public void Remove(HBDropProxy _hbDrop)
    {
        dropList.Remove(_hbDrop);
        for (int i = 0; i < hbDropPosList.Count; i++)
        {
            if (hbDropPosList[i].hbDrop == _hbDrop)
            {
                hbDropPosList[i].hbDrop = null;
            }
        }
    }
}

public class HBDropPos
{
    public GameObject go;
    UnityEngine.UI.Button btnClick;
    public HBDropProxy hbDrop;

    public HBDropPos(GameObject _go)
    {
        go = _go;
        btnClick = go.GetComponent<UnityEngine.UI.Button>();
    }
}
