using System.Collections;
using UnityEngine;

/// <summary>
/// Receives SetFlyHBTarget: a claimed reward lands on the balance after a delay, or a level reward
/// waits as a tappable pickup for a while.
/// </summary>
public class HBFlyCtrl : SingletonMonoBehavior<HBFlyCtrl>
{
    private void Awake()
    {
        Send.RegisterMsg(SendType.SetFlyHBTarget, SetFlyHBTarget);
    }

    private void OnDestroy()
    {
        Send.UnregisterMsg(SendType.SetFlyHBTarget, SetFlyHBTarget);
    }

    void SetFlyHBTarget(object[] objs)
    {
        HBConfig config = (HBConfig)objs[0];
        int amount = (int)objs[1];
        Vector3 pos = (Vector3)objs[2];
        bool fly = (bool)objs[3];
        float seconds = (float)objs[6];
        if (fly)
        {
            StartCoroutine(Fly(amount, seconds));
        }
        else
        {
            HBDropProxy p = Util.AddMissingComponent<HBDropProxy>(ObjectPool.Instance.Get("HB", "HBDrop", false));
            p.transform.SetParent(UIRootTwoD.Instance.modalCanvas.transform);
            p.transform.position = pos;
            p.Init(config);
            StartCoroutine(Reclaim(p, config, seconds));
        }
    }

    IEnumerator Fly(int amount, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        HBSDKMgr.Instance.ChangeCurHBCount(amount);
        Send.SendMsg(SendType.GetHB, amount);
    }

    IEnumerator Reclaim(HBDropProxy p, HBConfig config, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        // A claimed pickup may already be back in the pool and reused with another config.
        if (p.gameObject.activeSelf && p.hBConfig == config)
        {
            p.Recliam();
        }
    }
}
