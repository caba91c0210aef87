/*
 * Bridges the game and an Android native SDK. Outgoing requests call static Java methods through a
 * new AndroidJavaClass each time, and native callbacks arrive as JSON strings that ReadJson copies
 * onto plain objects by reflection. Results come back in three ways: through a stored delegate
 * (the ad pair set by ShowAd, the result action set by GetHBReward), through Send messages, or in
 * the public lists and counters. Init must run first to load the bean total, the withdraw configs
 * and the announcements.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class HBSDKMgr : Singleton<HBSDKMgr>
{
    public static string hbDailyPage = "com.xstone.android.sdk.DailyBonusActivity";
    /// <summary>
    /// These are native reward IDs; HBDropCtrl passes REWARD_ID_FLOAT to GetHBConfig to fetch its
    /// pickup config.
    /// </summary>
    public static int REWARD_ID_AIRDROP = 1;//空降红包ID
    public static int REWARD_ID_UPLEFTER = 2;//左上角红包ID
    public static int REWARD_ID_UPRIGHTER = 3;//右上角红包ID
    public static int REWARD_ID_DRAGON = 4;//神龙红包ID
    public static int REWARD_ID_PROPS = 5;//道具奖励红包ID
    public static int REWARD_ID_CLICKUI = 6;//点击红包id
    public static int REWARD_ID_LEVEL = 7;//等级奖励红包id
    public static int REWARD_ID_FLOAT = 8;//范围浮动红包
    public static int REWARD_ID_CAR = 9;//跑车红包

    #region 广告

    /// <summary>
    /// Java class names resolved on each native call: AD_Class serves ads and banners, and
    /// Base_Class serves events, user binding and local pages.
    /// </summary>
    string AD_Class = "com.xstone.android.xsbusi.XSAdSdk";
    string Base_Class = "com.xstone.android.xsbusi.XSSdk";
    string Save_Class = "com.xstone.android.xsbusi.Storage";

    /// <summary>
    /// Only one pending pair is held, so a second ShowAd before the first ad reports back replaces
    /// it and the earlier caller is never called back.
    /// </summary>
    System.Action adSuccessAction;
    System.Action adFailAction;

    AndroidJavaObject _ajc;

    /// <summary>
    /// 广告的回调函数
    /// ad_play 观看开始
    /// ad_error 观看失败
    /// ad_over 观看完成
    /// ad_cd 广告冷却时间未到，不能观看
    /// </summary>
    /// <param name="action"></param>
    /// <param name="json"></param>
    public void ADCallback(string action, string json)
    {
        // The payload is parsed, but only action picks the branch: ad_error and ad_cd both count
        // as failure, and ad_play or any unknown action does nothing.
        HBADConfig adConfig = new HBADConfig();
        ReadJson(adConfig, json);
        switch (action)
        {
            case "ad_play":
                break;
            case "ad_error":
            case "ad_cd":
                ADPlayFail();
                break;
            case "ad_over":
                ADPlaySuccess();
                break;
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="success"></param>
    public void ShowAd(string adId, System.Action _successAction, System.Action _failAction = null)
    {
        this.adSuccessAction = _successAction;
        this.adFailAction = _failAction;
        // The ad id fills both ad_id and ad_source, with single-quoted keys; adId "12" gives
        // {'ad_id':'12','ad_type':'reward_video','ad_source':'12'}.
        string jsonStr = string.Format("'ad_id':'{0}','ad_type':'reward_video','ad_source':'{1}'", adId, adId);
        jsonStr = "{" + jsonStr + "}";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(AD_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("showAd", new object[] { jsonStr });
        }

        // The ShowAD event is sent right after the native request, whatever the ad's outcome.
        string json = "{'source':'" + adId + "'}";
        SendEvent("ShowAD", json);
    }

    /// <summary>
    /// 广告播放成功
    /// </summary>
    public void ADPlaySuccess()
    {
        // Invokes whichever success delegate the last ShowAd stored; if that delegate is null,
        // nothing is called.
        adSuccessAction?.Invoke();
    }

    /// <summary>
    /// 广告播放失败
    /// </summary>
    public void ADPlayFail()
    {
        adFailAction?.Invoke();
    }

    /// <summary>
    /// 侧边栏显示
    /// </summary>
    /// <param name="show"></param>
    /// <param name="source"></param>
    public void ShowBanner(int source, int mode)
    {
        string json = "{'source':'" + source + "'}";
        SendEvent("ShowBanner", json);

        AndroidJavaClass ajcLocal = new AndroidJavaClass(AD_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("onGameWindowShow", new object[] { source, mode });
        }
    }

    /// <summary>
    /// 侧边栏隐藏
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mode"></param>
    public void HideBanner(int source, int mode)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(AD_Class);
        if (ajcLocal != null)
        {
            // Same native method name as in OnGameWindowClose, but with two ints; AndroidJavaClass
            // builds the Java signature from the argument count and types, so the two calls reach
            // different overloads.
            ajcLocal.CallStatic("onGameWindowClose", new object[] { source, mode });
        }
    }

    /// <summary>
    /// 游戏页面关闭
    /// </summary>
    /// <param name="source"></param>
    public void OnGameWindowClose(int source)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(AD_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("onGameWindowClose", new object[] { source });
        }
    }

    /// <summary>
    /// 领取红包
    /// </summary>
    /// <param name="rewardID">红包对应ID</param>
    /// <param name="eventStr">红包对应的广告ID</param>
    public void SendReward(int rewardID, string eventStr)
    {
        // eventStr is the event name and rewardID travels as its source: SendReward(8, "x") sends
        // event x with {'source':'8'}.
        string json = "{'source':'" + rewardID + "'}";
        SendEvent(eventStr, json);
    }

    #endregion

    #region 红包相关回调

    /// <summary>
    /// recordList is cleared on every WithDraw_Record. withDrawList is cleared only when
    /// GetWithDrawConfigList is asked to refresh.
    /// </summary>
    public List<HBWithDrawConfig> withDrawList = new List<HBWithDrawConfig>();
    public List<HBWithDrawRecordData> recordList = new List<HBWithDrawRecordData>();
    //公告列表
    public List<string> AnnouncementList = new List<string>();

    /// <summary>
    /// Set by GetHBReward and invoked by HBGetResultCallback. It is not cleared, so each result
    /// callback reaches the last action passed in.
    /// </summary>
    System.Action<HBGetResult> hbResultAction;

    /// <summary>
    /// totalHBCount mirrors the native bean balance. curHBCount is the displayed count, kept
    /// between 0 and that total by ChangeCurHBCount. curFBCount is set from fjAccount in the
    /// withdraw config.
    /// </summary>
    int totalHBCount;
    public int curHBCount;
    public int curFBCount;

    #region Native

    /// <summary>
    /// Empty native JSON leaves every field of the returned object null.
    /// </summary>
    public BindUserInfo BindUserInfo(string userId)
    {
        BindUserInfo info = new BindUserInfo();
        string json = GetUserInfoJson(userId);
        ReadJson(info, json);
        return info;
    }
    string GetUserInfoJson(string userId)
    {
        string json = "";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(Base_Class);
        if (ajcLocal != null)
        {
            json = ajcLocal.CallStatic<string>("bindUserInfo", new object[] { userId });
        }
        return json;
    }

    /// <summary>
    /// 发送事件
    /// 
    ///    DayPass3 : 玩家通过N天。必传参数user_pass_level(用户的等级)
    ///    PlayerLevel : 玩家通关 必传参数 userLevel(用户等级)
    ///    CompletedPictureRandom : 随机关卡完成
    ///    ShowAD : 展示广告。必传参数 source（广告入口，只有激励和插屏需要上传，其他默认为-1 ）
    ///    Entrance : 访问X次游戏。
    ///    ShowBanner ：专办横幅出现.
    ///    clickMarg : 点击仿妆探险 
    ///    clickDaShu : 点击大数据的次数
    ///    clickCard : 点击卡牌
    ///    clickup : 提升阶位点击
    ///    clickWeChat：分享到微信
    ///    clickFriends : 分享到朋友圈
    ///    clickMakeup : 点击化妆品
    ///    clickDiamanddraw : 点击钻石抽卡
    ///    ClickLeaderboard : 点击优惠榜
    ///    clickPack : 点击背包
    ///    clickDraw : 点击一个皮肤抽卡
    ///    clickNicheng : 拍照编辑页面
    ///    clickWithdraw : 提现配置列表
    ///    clickSignIn : 点击签到
    /// </summary>
    /// <param name="eventId"></param>
    public void SendEvent(string eventId, string jsonData = "")
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(Base_Class);
        if (ajcLocal != null)
        {
            // An empty or null jsonData selects the one-argument onEvent; otherwise the payload
            // goes as a second argument.
            if (string.IsNullOrEmpty(jsonData))
                ajcLocal.CallStatic("onEvent", new object[] { eventId });
            else
                ajcLocal.CallStatic("onEvent", new object[] { eventId, jsonData });
        }
    }

    /// <summary>
    /// 调起红包次级页面
    /// </summary>
    public void StartLocalPage(string pageName)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(Base_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("startLocalPage", new object[] { pageName });
        }
    }
    #endregion

    /// <summary>
    /// curHBCount starts equal to the fresh total. The withdraw list, curFBCount and announcements
    /// are filled synchronously, while GetWithdrawRecord only sends a request and returns nothing.
    /// </summary>
    public void Init()
    {
        totalHBCount = GetBeansAmount();
        curHBCount = totalHBCount;
        GetWithDrawConfigList();
        GetWithdrawRecord();
        RefreshAnnouncement();
        InitMsg();
    }

    public void Clear()
    {
        ClearMsg();
    }

    void InitMsg()
    {

    }

    void ClearMsg()
    {

    }

    /// <summary>
    /// The total is read again first so the clamp uses the live balance: with total 500 and cur
    /// 480, +50 gives 500 and -600 gives 0. HBBeansChange is sent even when nothing changed.
    /// </summary>
    public void ChangeCurHBCount(int value)
    {
        totalHBCount = GetBeansAmount();

        curHBCount += value;
        curHBCount = Mathf.Clamp(curHBCount, 0, totalHBCount);

        Send.SendMsg(SendType.HBBeansChange);
    }

    /// <summary>
    /// 福币数增加回调
    /// </summary>
    /// <param name="json"></param>
    public void HBBeansAddCallback(string json)
    {
        // Only the total is refreshed; curHBCount stays as it was and no message is sent until
        // ChangeCurHBCount runs.
        HBChange t = new HBChange();
        ReadJson(t, json);
        totalHBCount = GetBeansAmount();
    }

    public void HBGetResultCallback(string json)
    {
        HBGetResult t = new HBGetResult();
        ReadJson(t, json);
        // The stored action runs first, whatever the code. After it, a non-zero code shows msg as
        // a tip and zero reports success to HBMgr.
        hbResultAction?.Invoke(t);

        if (t.code != 0)
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(t.msg);
        else
            HBMgr.Instance.GetHBResult(true);
    }

    public void LvRewardCallback(string json)
    {
        if (string.IsNullOrEmpty(json))
            return;
        HBConfig t = new HBConfig();
        ReadJson(t, json);
        // The parsed config goes straight to HBMgr.ShowTouchHB, with 15f passed as given.
        HBMgr.Instance.ShowTouchHB(t, 15f);
    }

    public void WithDraw(string json)
    {
        HBWithDrawResult t = new HBWithDrawResult();
        ReadJson(t, json);
        // Resyncs everything after a withdraw: the config list is reloaded, the result is
        // broadcast and records are requested. curHBCount is then reset to the native total, and
        // ChangeCurHBCount(0) reads it again and sends HBBeansChange.
        GetWithDrawConfigList();
        Send.SendMsg(SendType.HBWithDraw, t);
        GetWithdrawRecord();
        totalHBCount = GetBeansAmount();
        curHBCount = totalHBCount;
        ChangeCurHBCount(0);
    }

    /// <summary>
    /// 提现记录回调
    /// </summary>
    /// <param name="json"></param>
    public void WithDraw_Record(string _json)
    {
        // Cleared before parsing, so a payload with empty data leaves no records; HBWithDrawRecord
        // is sent either way.
        recordList.Clear();

        Debug.Log("【WithDrawRecord】:" + _json);
        HBWithDrawRecord result = new HBWithDrawRecord();
        ReadJson(result, _json);

        if (!string.IsNullOrEmpty(result.data))
        {
            // data is JSON text holding an array; the cast to JArray throws if it holds anything
            // else.
            JArray jArray = (JArray)JsonConvert.DeserializeObject(result.data);
            foreach (var item in jArray)
            {
                HBWithDrawRecordData d = new HBWithDrawRecordData();
                string itemJson = item.ToString();
                ReadJson(d, itemJson);
                recordList.Add(d);
            }
        }
        Send.SendMsg(SendType.HBWithDrawRecord);
    }

    /// <summary>
    /// 微信绑定回调
    /// </summary>
    /// <param name="json"></param>
    public void WXBindCallBack(string _json)
    {
        WXBindInfo wXBindInfo = new WXBindInfo();
        // Preset to 1 so that an empty payload, or one without a code field, still reports code 1.
        wXBindInfo.code = 1;
        ReadJson(wXBindInfo, _json);
        Send.SendMsg(SendType.WXBindMsg, wXBindInfo);
    }

    public void Totast(string _json)
    {
        ToastMsg toastMsg = new ToastMsg();
        ReadJson(toastMsg, _json);
        // Shows the payload's msg as a tip; an empty payload leaves msg unset.
        BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(toastMsg.msg);
    }

    #endregion

    #region 红包相关接口

    /// <summary>
    /// Java class used for the reward, cooldown, announcement, bind and withdraw calls below.
    /// </summary>
    string HB_Class = "com.xstone.android.xsbusi.XSBusiSdk";

    /// <summary>
    /// 本地福币数目 1元 = 10000福币
    /// </summary>
    public int GetBeansAmount()
    {
        int beans = 0;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            beans = ajcLocal.CallStatic<int>("getBeansAmount");
        }
        return beans;
    }

    /// <summary>
    /// 福利管理配置
    /// </summary>
    /// <param name="rewardID"></param>
    /// <returns></returns>
    public HBConfig GetHBConfig(int rewardID)
    {
        // Empty native JSON leaves configId null, which HBDropCtrl treats as nothing to spawn.
        HBConfig hb = new HBConfig();
        string json = GetHBConfigJson(rewardID);
        Debug.Log("【HBConfig】 : " + json);
        ReadJson(hb, json);
        return hb;
    }

    string GetHBConfigJson(int rewardID)
    {
        string json = "";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            json = ajcLocal.CallStatic<string>("getRedPacketRewardConfig", new object[] { rewardID });
        }
        return json;
    }

    /// <summary>
    /// 领取红包
    /// </summary>
    /// <param name="configId"></param>
    /// <param name="playvideo"></param>
    /// <param name="action"></param>
    public void GetHBReward(string configId, bool playvideo, System.Action<HBGetResult> action)
    {
        // Replaces any earlier action. No result is returned here; HBGetResultCallback later
        // invokes whichever action is stored last.
        hbResultAction = action;

        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("getRedPacketReward", new object[] { configId, playvideo });
        }
    }

    /// <summary>
    /// 红包关闭
    /// </summary>
    /// <param name="configId"></param>
    public void CloseHBWindow(string configId)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("onRedPacketClosed", new object[] { configId });
        }
    }

    /// <summary>
    /// 红包冷却时间
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public long GetHBCD(HBCDType type)
    {
        // 60 is kept only for types missing from the switch; listed types take whatever the native
        // getter returns. HBDropCtrl compares this value with seconds summed from deltaTime.
        long cd = 60;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            switch (type)
            {
                case HBCDType.FlyHB:
                    cd = ajcLocal.CallStatic<long>("getAirdropRewardCD");
                    break;
                case HBCDType.UpLeft:
                    cd = ajcLocal.CallStatic<long>("getUpLeftRewardCD");
                    break;
                case HBCDType.UpRight:
                    cd = ajcLocal.CallStatic<long>("getUpRightRewardCD");
                    break;
                case HBCDType.Dragon:
                    cd = ajcLocal.CallStatic<long>("getDragonRewardCD");
                    break;
                case HBCDType.DropHB:
                    cd = ajcLocal.CallStatic<long>("getFloatRewardCD");
                    break;
                default: break;
            }
        }
        return cd;
    }

    public void GetLvRewardConfig(int level)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("getGameLevelRewardConfig", new object[] { level });
        }
    }

    /// <summary>
    /// 画中画挑战次数
    /// </summary>
    /// <returns></returns>
    public int GetCircleReward(int mapId)
    {
        int circleCount = 0;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            circleCount = ajcLocal.CallStatic<int>("onCircleReward", new object[] { mapId });
        }
        return circleCount;
    }

    /// <summary>
    /// 点击挑战次数
    /// </summary>
    /// <returns></returns>
    public int GetClickReward(int mapId)
    {
        int clickCount = 0;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            clickCount = ajcLocal.CallStatic<int>("getClickReward", new object[] { mapId });
        }
        return clickCount;
    }

    #region 公告

    /// <summary>
    /// 刷新公告列表
    /// </summary>
    public void RefreshAnnouncement()
    {
        AnnouncementList.Clear();
        string json = GetAnnouncement();
        // Parses a bracketed list by hand: "['a','b']" loses its brackets, is split on commas into
        // 'a' and 'b', and then has its quotes removed. An entry containing a comma becomes two,
        // and "[]" becomes empty and adds nothing.
        json = json.Replace("[", "");
        json = json.Replace("]", "");

        if (!string.IsNullOrEmpty(json))
        {
            string[] jsonArray = json.Split(',');
            foreach (string str in jsonArray)
            {
                AnnouncementList.Add(str.Replace("'", ""));
            }
        }
    }
    public string GetAnnouncement()
    {
        string json = "";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            json = ajcLocal.CallStatic<string>("getAnnouncement");
        }
        return json;
    }

    #endregion


    #region 微信登录绑定
    /// <summary>
    /// 是否绑定微信
    /// </summary>
    /// <returns></returns>
    public bool IsWXBind()
    {
        bool isBind = false;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            isBind = ajcLocal.CallStatic<bool>("isWXBind");
        }
        return isBind;
    }

    /// <summary>
    /// 微信绑定
    /// </summary>
    public void WXBind()
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("wxBind");
        }
    }

    #endregion

    #region 福银提现获取
    public void WithDraw(int id)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("withdraw", id);
        }
    }

    /// <summary>
    /// 获取福币提现配置列表
    /// </summary>
    public void GetWithDrawConfigList(bool refreshList = true)
    {
        // With refreshList false the list is kept and only curFBCount updates. Empty JSON changes
        // neither, although a refresh has already cleared the list by then.
        if (refreshList)
        {
            withDrawList.Clear();
        }
        string json = GetWithDrawConfig();
        Debug.Log("【WithDrawConfigJson】:" + json);
        if (!string.IsNullOrEmpty(json))
        {
            NewHBWithDrawConfig embededObj = new NewHBWithDrawConfig();
            ReadJson(embededObj, json);

            curFBCount = embededObj.fjAccount;
            if (refreshList && !string.IsNullOrEmpty(embededObj.withdrawConfigs))
            {
                // withdrawConfigs arrives as JSON text because ReadJson writes a nested array into
                // a string field in its serialized form, so it is parsed here a second time, item
                // by item.
                JArray jArray = (JArray)JsonConvert.DeserializeObject(embededObj.withdrawConfigs);
                foreach (var item in jArray)
                {
                    HBWithDrawConfig dataObj = new HBWithDrawConfig();
                    string itemJson = item.ToString();
                    ReadJson(dataObj, itemJson);
                    withDrawList.Add(dataObj);
                }
            }
        }
    }

    string GetWithDrawConfig()
    {
        string json = "";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            json = ajcLocal.CallStatic<string>("getNewWithdrawConfig");
        }
        return json;
    }


    public void GetWithdrawRecord()
    {
        // Always requests page 0; no records are returned here.
        int page = 0;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("getWithdrawRecord", page);
        }
    }
    #endregion

    #region 福利提现小红点

    /// <summary>
    /// 福利提现小红点是否展示
    /// </summary>
    /// <returns></returns>
    public bool IsBonusShow()
    {
        bool isShow = false;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            isShow = ajcLocal.CallStatic<bool>("isBonusShow");
        }
        return isShow;
    }

    /// <summary>
    /// 福利提现数量
    /// </summary>
    /// <returns></returns>
    public string GetBonusAmount()
    {
        string amount = "";
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            amount = ajcLocal.CallStatic<string>("getBonusAmount");
        }
        return amount;
    }

    #endregion

    #region 福利提现页小红点

    /// <summary>
    /// 提现页的小红点状态
    /// </summary>
    /// <returns></returns>
    public bool IsWithdrawRedotShow()
    {
        bool isShow = false;
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            isShow = ajcLocal.CallStatic<bool>("isWithdrawRedotShow");
        }
        return isShow;
    }


    //企业向个人付款成功之后 需要调用 目的是修改状态清除红点
    //仅供参考
    public void OnRedPacketOpen(string configId)
    {
        AndroidJavaClass ajcLocal = new AndroidJavaClass(HB_Class);
        if (ajcLocal != null)
        {
            ajcLocal.CallStatic("onRedPacketOpen", configId);
        }
    }
    #endregion

    #endregion

    /// <summary>
    /// Copies the top-level JSON properties onto same-named fields of obj; empty input leaves obj
    /// untouched. The cast throws if the text is a JSON array rather than an object.
    /// </summary>
    public void ReadJson(object obj, string jsonStr)
    {
        if (string.IsNullOrEmpty(jsonStr))
        {
            return;
        }
        Debug.Log("【ReadJson】:" + jsonStr);
        //Json解析比较灵活  前提必须约定好key和value的数据类型
        JObject json = (JObject)JsonConvert.DeserializeObject(jsonStr);
        if (json != null)
        {
            // item.Path is the property name and item.First is its value. ToString gives a string
            // value's raw text without quotes, and gives a nested object or array as JSON text.
            foreach (JToken item in (IEnumerable<JToken>)json)
            {
                SetData(obj, item.Path, item.First.ToString());
            }
        }
    }

    private void SetData(object obj, string key, string value)
    {
        // GetField matches only public fields, by exact case-sensitive name; properties and
        // unknown keys are skipped with a warning.
        System.Reflection.FieldInfo info = obj.GetType().GetField(key);
        if (info == null)
        {
            Debug.LogWarning("Can't find key: " + key);
            return;
        }
        Type t = info.FieldType;
        // Only float, bool, int and string fields are filled. A value that fails TryParse keeps
        // the field's prior value, so "1.5" sent to a fresh int field leaves it 0. Other field
        // types such as long are logged as errors and left as they are.
        if (t == typeof(float))
        {
            float f = 0;
            if (float.TryParse(value, out f))
            {
                info.SetValue(obj, f);
            }
        }
        else if (t == typeof(bool))
        {
            bool b = false;
            if (bool.TryParse(value, out b))
            {
                info.SetValue(obj, b);
            }
        }
        else if (t == typeof(int))
        {
            int i = 0;
            if (int.TryParse(value, out i))
            {
                info.SetValue(obj, i);
            }
        }
        else if (t == typeof(string))
        {
            // A string field takes the text unchanged, so a nested object lands here as JSON text
            // and a JSON null as an empty string.
            info.SetValue(obj, value);
        }
        else
        {
            Debug.LogErrorFormat("Cover fail key:{0}, type:{1}, value:{2}", key, t, value);
        }
    }
}
