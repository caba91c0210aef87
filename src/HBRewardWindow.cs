/*
 * Shows a reward popup for a config that is either looked up by id or passed in, and claims that
 * reward through HBSDKMgr. ShowWindow stores the config, and OpenWindow logs the open, sets reward
 * by config type and asks WindowMgr to open the window. The open triggers OnPreOpen, which calls
 * RefreshUI to lay out the buttons for that type. The ad and collect buttons call GetHBReward with
 * GetResult as the callback, and on success SuccessAD sends a fly message with the reward and
 * closes the window. hbConfig, reward and isAD are shared between the show path and the claim
 * path, so a ShowWindow overload must run before any button handler.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包提示
/// </summary>
public class HBRewardWindow : BaseWindowWrapper<HBRewardWindow> {
    private Text txtHB;

    private Button btnClose;
    private Button btnAD;
    private Image imgAD;
    private Text txtADDesc;
    private Button btnCollect;
    private Text txtCollect;

    public bool doubleBonus = false;

    /// <summary>
    /// The amount shown and flown on success, set by OpenWindow or by the type 0 path of
    /// ShowWindow, and reassigned in SuccessAD for type 3 ad claims.
    /// </summary>
    private int reward;
    private int rewardID;
    private HBConfig hbConfig;
    /// <summary>
    /// Records whether the pending claim came from the ad button; SuccessAD reads it when the
    /// result arrives.
    /// </summary>
    private bool isAD;
    private Transform hbMoney;
    private Text txtMoneyTip;


    protected override void InitCtrl() {
        txtHB = Util.GetChildControl<Text>(gameObject, "imgBG/txtCoin");

        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        btnAD = Util.GetChildControl<Button>(gameObject, "imgBG/btnAD");
        imgAD = Util.GetChildControl<Image>(gameObject, "imgBG/btnAD/imgAD");
        txtADDesc = Util.GetChildControl<Text>(gameObject, "imgBG/btnAD/txtTip");
        btnCollect = Util.GetChildControl<Button>(gameObject, "imgBG/btnCollect");
        txtCollect = Util.GetChildControl<Text>(gameObject, "imgBG/btnCollect/txtTip");
        hbMoney = Util.GetChildControl<Transform>(gameObject, "imgBG/layout/HBMoney");
        txtMoneyTip = Util.GetChildControl<Text>(gameObject, "imgBG/layout/HBMoney/txtTip");
    }

    protected override void OnPreOpen() {
        // Cleared on every open so an ad press from an earlier showing cannot affect a later
        // claim.
        isAD = false;
        RefreshUI();
    }

    protected override void OnOpen() {
        // RefreshUI hides the close button for type 2, and this coroutine brings it back after a
        // delay.
        if (hbConfig != null && hbConfig.type == 2) {
            CoDelegator.Coroutine(DelayClose());
        }
    }

    protected override void OnClose() {
        base.OnClose();
    }

    protected override void InitMsg() {
        btnClose.onClick.AddListener(OnCloseClick);
        btnAD.onClick.AddListener(OnADClick);
        btnCollect.onClick.AddListener(OnCollectClick);
    }

    protected override void ClearMsg() {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnAD.onClick.RemoveListener(OnADClick);
        btnCollect.onClick.RemoveListener(OnCollectClick);
    }

    private void OnCloseClick() {
        // The SDK is told about the close only when the config has an id, but the window closes
        // and HBMgr gets a false result in every case.
        if (hbConfig != null && !string.IsNullOrEmpty(hbConfig.configId)) {
            Singleton<HBSDKMgr>.Instance.CloseHBWindow(hbConfig.configId);
            Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopClose");
        }

        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
        SingletonMonoBehavior<HBMgr>.Instance.GetHBResult(false);
    }

    private void OnADClick() {
        isAD = true;
        if (hbConfig != null && !string.IsNullOrEmpty(hbConfig.configId)) {
            // Types 1 and 3 request the claim with the ad flag set and type 2 without it; any
            // other type sends nothing, although isAD is already true.
            switch (hbConfig.type) {
                case 1: //广告
                case 3: //广告主界面
                    Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, true, GetResult);
                    break;
                case 2: //提现
                    Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, false, GetResult);

                    break;
            }
        }
    }

    private void GetResult(HBGetResult _result) {
        // A code of 0 counts as success; any other code is only logged and the window stays open.
        if (_result.code == 0) {
            SuccessAD();
        }
        else {
            Debug.LogError("【HBResult】 :" + _result.msg);
        }
    }

    /// <summary>
    /// 领取
    /// </summary>
    private void SuccessAD() {
        Vector3 starPos = transform.position;
        // hbConfig must be non-null here; for a type 3 ad claim the paid amount becomes
        // videovalue.
        if (hbConfig.type == 3 && isAD) {
            reward = hbConfig.videovalue;
        }

        // The reward amount and the window's world position, as the start point, are passed to the
        // fly message.
        Send.SendMsg(SendType.SetFlyHBTarget, null, reward, starPos, true, 1, true, 1f);
        Singleton<WindowMgr>.Instance.CloseWindow<HBRewardWindow>();
    }

    private void OnCollectClick() {
        isAD = false;
        // Only type 3 shows the collect button; it claims without the ad flag and reports PopFree,
        // while every other type treats collect as a close.
        switch (hbConfig.type) {
            case 3: //广告主界面
                Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, false, GetResult);
                Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopFree");
                break;
            default:
                OnCloseClick();
                break;
        }
    }

    private void RefreshUI() {
        txtHB.text = ToolMgr.AcCoin(reward);
        float doubleValue = hbConfig.doublevalue;
        // Example: curHBCount 5000 plus videovalue 2370 gives 7.37, truncation gives 7, and the
        // next line turns that into 0.7.
        float count = (Singleton<HBSDKMgr>.Instance.curHBCount + hbConfig.videovalue) / 1000f;
        count = ((int)count) / 10f;
        // The multiplier wording appears only when doublevalue is above 1 and the type is not 2.
        txtMoneyTip.text = "<color='#2FDC7E'>" + ((doubleValue > 1 && hbConfig.type != 2) ? doubleValue + "倍领取" : "领取") + "</color>后可兑换" +
                           count + "元";
        imgAD.gameObject.SetActive(hbConfig.type != 2);
        // Only types 0 and 1 show the close button at once; type 3 leaves the window through a
        // claim.
        btnClose.gameObject.SetActive(hbConfig.type == 0 || hbConfig.type == 1);
        switch (hbConfig.type) {
            case 1: //提现广告
                txtADDesc.text = "领取" + ToolMgr.AcCoin(reward);
                break;
            case 2: //提现
                txtADDesc.text = "领取" + ToolMgr.AcCoin(reward);
                break;
            case 3: //主界面广告
                txtADDesc.text = "领取" + ToolMgr.AcCoin(hbConfig.videovalue);
                txtCollect.text = "直接领取";
                break;
        }

        btnCollect.gameObject.SetActive(hbConfig.type == 3);
    }

    private IEnumerator DelayClose() {
        yield return new WaitForSeconds(1f);
        btnClose.gameObject.SetActive(true);
        CoDelegator.StopCoroutineEx(DelayClose());
    }

    /// <summary>
    /// 正常弹出
    /// </summary>
    /// <param name="rewardID"></param>
    public void ShowWindow(int rewardID) {
        // If the lookup yields null, OpenWindow logs it and the window does not open.
        hbConfig = Singleton<HBSDKMgr>.Instance.GetHBConfig(rewardID);
        OpenWindow();
    }

    /// <summary>
    /// 视频弹出
    /// </summary>
    /// <param name="_config"></param>
    public void ShowWindow(HBConfig _config) {
        hbConfig = _config;
        // A type 0 config never shows the window. It claims straight away as an ad reward, and on
        // success GetResult flies the video value that an ad claim pays.
        if (hbConfig != null && !string.IsNullOrEmpty(hbConfig.configId) && hbConfig.type == 0) {
            reward = hbConfig.videovalue;
            Singleton<HBSDKMgr>.Instance.GetHBReward(hbConfig.configId, true, GetResult);
        }
        else {
            OpenWindow();
        }
    }

    /// <summary>
    /// 弹出共用代码
    /// </summary>
    private void OpenWindow() {
        // A value of 0 or less also stops the open, even for types whose shown reward is
        // videovalue.
        if (hbConfig == null || hbConfig.value <= 0) {
            Debug.LogError("【HBWindow】: config is null");
            return;
        }

        Singleton<HBSDKMgr>.Instance.SendReward(hbConfig.sourceId, "PopOpen");
        switch (hbConfig.type) {
            case 1: //广告
            case 3: //广告
                reward = hbConfig.videovalue;
                break;
            default:
                reward = hbConfig.value;
                break;
        }

        // reward is assigned before this point because opening the window runs RefreshUI, which
        // displays it.
        Singleton<HBSDKMgr>.Instance.OnRedPacketOpen(hbConfig.configId);
        Singleton<WindowMgr>.Instance.OpenWindow<HBRewardWindow>();
    }
}
