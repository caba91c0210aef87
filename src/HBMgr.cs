/*
 * Manages HB reward popups, and keeps two cooldowns that Update counts down: a 20-second gate
 * between ad-triggered reward windows and a 0.5-second gate between counted clicks. Reward amounts
 * and settings come from HBSDKMgr as an HBConfig, which is passed to HBRewardWindow. A single
 * stored callback waits for GetHBResult, which calls it once and then clears it. Two tutorial
 * flags are cached in fields and written to LocalSave whenever they are set. Start runs Init,
 * which loads those flags and reads the bonus and withdraw flags, before it calls
 * HBSDKMgr.Instance.Init(). The remaining classes are plain data shapes for HB, withdraw, bind and
 * toast results.
 */
using DG.Tweening;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HBMgr : SingletonMonoBehavior<HBMgr>
{
    public bool HBDotTip;
    public bool canRefreshRecord;
    public bool ShowHBDailyBtn;
    /// <summary>
    /// Goes false when ShowHBInterAD opens a window. Update turns it true again once curADReadyTime
    /// reaches maxADReadyTime.
    /// </summary>
    bool hbADReady = true;
    float maxADReadyTime = 20;
    float curADReadyTime;

    string HBREDEEM_CLICK_TUTORIAL = "HBReddemClick";
    string HBREDEEM_TUTORIAL = "HBReddem";

    /// <summary>
    /// Seconds left on the click cooldown. CountClick acts only at zero or below, so a click 0.3 s
    /// after an accepted one is ignored.
    /// </summary>
    float curClickTime;
    float coolDownTime = 0.5f;

    /// <summary>
    /// Holds one pending callback. A new ShowWindow or ShowHBInterAD replaces it, and the earlier
    /// callback is then never called.
    /// </summary>
    System.Action<bool> successAction;

    #region 红包相关
    bool m_hbReddemClick;
    /// <summary>
    /// The setter saves every assignment to LocalSave. The getter reads only the cached field,
    /// which Init fills.
    /// </summary>
    public bool HBRedeemClick
    {
        get => m_hbReddemClick;
        set
        {
            m_hbReddemClick = value;
            LocalSave.SetBool(HBREDEEM_CLICK_TUTORIAL, value);
        }
    }

    bool m_hbReddem;
    public bool HBRedeem
    {
        get => m_hbReddem;
        set
        {
            m_hbReddem = value;
            LocalSave.SetBool(HBREDEEM_TUTORIAL, value);
        }
    }


    /// <summary>
    /// Reads both saved flags straight into the backing fields, so loading does not write them back
    /// to LocalSave.
    /// </summary>
    public void Init()
    {
        m_hbReddemClick = LocalSave.GetBool(HBREDEEM_CLICK_TUTORIAL, false);
        m_hbReddem = LocalSave.GetBool(HBREDEEM_TUTORIAL, false);
        ShowHBDailyBtn = HBSDKMgr.Instance.IsBonusShow();

        RefreshDotTip();
    }

    private void Start()
    {
        Init();
        HBSDKMgr.Instance.Init();
    }

    /// <summary>
    /// The ad timer runs only while the gate is closed and resets to 0 when it opens. At 60 fps,
    /// about 1200 frames pass before a new window is allowed.
    /// </summary>
    private void Update()
    {
        if (!hbADReady)
        {
            curADReadyTime += Time.deltaTime;
            if (curADReadyTime >= maxADReadyTime)
            {
                curADReadyTime = 0;
                hbADReady = true;
            }
        }

        if (curClickTime > 0)
        {
            curClickTime -= Time.deltaTime;
        }
    }

    public bool IsHBInterADReady()
    {
        return hbADReady;
    }

    /// <summary>
    /// force skips only the cooldown check. The callback is stored before the config check, so when
    /// the config is null or its value is 0 or less, the callback stays pending without a window
    /// and the cooldown does not start.
    /// </summary>
    public void ShowHBInterAD(int rewardID, bool force = false,System.Action<bool> _action= null)
    {
        if (!hbADReady && !force)
            return;

        successAction =_action;


        HBConfig config = HBSDKMgr.Instance.GetHBConfig(rewardID);
        if (config == null || config.value <= 0)
            return;
        hbADReady = false;
        curADReadyTime = 0;

        BaseWindowWrapper<HBRewardWindow>.Instance.ShowWindow(config);
    }

    /// <summary>
    /// Ignores the ad cooldown and does not restart it.
    /// </summary>
    public void ShowWindow(HBConfig config, System.Action<bool> _action = null)
    {
        successAction = _action;
        BaseWindowWrapper<HBRewardWindow>.Instance.ShowWindow(config);
    }

    /// <summary>
    /// Sends the fly target as MainWindow's position, with the config and settings passed as a
    /// positional object array.
    /// </summary>
    public void ShowTouchHB(HBConfig config, float disableTime = 15)
    {
        Vector3 target = BaseWindowWrapper<MainWindow>.Instance.transform.position;
        Send.SendMsg(SendType.SetFlyHBTarget, new object[] { config, 1, target, false, 1, false, disableTime });
    }

    /// <summary>
    /// Clearing after the call means a second result with no new show reaches no callback.
    /// </summary>
    public void GetHBResult(bool success)
    {
        if (successAction != null)
            successAction(success);
        successAction = null;
    }

    #region 提现红点提示

    public void RefreshDotTip()
    {
        HBDotTip = HBSDKMgr.Instance.IsWithdrawRedotShow();
    }
    #endregion
    #endregion


    /// <summary>
    /// Within the 0.5 s cooldown nothing happens. Otherwise it tries an ad window, which is still
    /// subject to its own 20 s gate. With isAc it also asks for a click reward for CurrentMapId + 1
    /// (map 0 asks for 1), plays a pooled effect on the modal canvas and adds the beans.
    /// </summary>
    public void CountClick(Vector3 clickPos, bool isAc = false)
    {
        if (curClickTime <= 0)
        {
            curClickTime = coolDownTime;
            ShowHBInterAD(HBSDKMgr.REWARD_ID_CLICKUI);
            if (isAc)
            {
                int bean = HBSDKMgr.Instance.GetClickReward(MapMgr.Instance.CurrentMapId + 1);
                if (bean > 0)
                {
                    GameObject go = ObjectPool.Instance.Get("HB", "FxHB");
                    go.transform.SetParent(UIRootTwoD.Instance.modalCanvas.transform);
                    go.GetComponent<FXHBProxy>().Show(clickPos, bean);
                    HBSDKMgr.Instance.ChangeCurHBCount(bean);
                }
            }
        }
    }

}
public class HBConfig
{
    public string configId;//小游戏生成的策略口token
    public int value;
    public int videovalue;//大额金币看广告
    public int sourceId;//激励视频获取金豆来源id
    public int type;//1微信2支付宝
    public int rid;//金豆获取来源id
    public bool closeable;//可否关闭
    public float doublevalue;//翻倍
}
public class HBChange
{
    public int addAmount; //本次增加的数额
    public int userAmount; //当前用户金豆总数
}
public class HBGetResult// 领取金豆
{
    public int code; //值为1表明领取成功，其它都是失败
    public string configId; //通过getRedPacket接口获取的configId
    public string msg;
}

public class HBWithDrawResult// 提现结果
{
    public int code;
    public string msg;
    public bool refresh;//是否刷新列表
}

public class HBWithDrawConfig// 提现列表
{
    public int id;
    public float balance;
    public int fjBeans;
    public int type;
    public int residue;
}

public class HBWithDrawRecord// 提现记录
{
    public int code;//0正常，2没有绑定
    public string msg;
    public string data;
}

public class NewHBWithDrawConfig// 提现列表
{
    public int fjAccount;
    public string withdrawConfigs;
}

public class HBWithDrawRecordData// 历史提现记录接口返回的记录
{
    public int id;
    public string date;
    public float amount;
    public int status;
    public string msg;
    public string info;
}

public class WXBindInfo// 绑定微信
{
    public int code;//0正常
    public string msg;
}
public class ToastMsg
{
    public string msg;
}
