/*
 * Drives the main game screen's overlay: it finds its child widgets by path, keeps coins,
 * diamonds, level and experience on screen, and draws three upgrade buttons (lift speed, ticket
 * price and seats) from BaseData objects. InitCtrl fills the fields that every other method reads,
 * so it has to run first. InitMsg then subscribes to broadcast messages and button clicks, and
 * ClearMsg removes the same set. Most refreshes start from a gold change, which updates buttons,
 * tips and all three upgrade panels. Buttons for later features appear once the main scene's seat
 * level reaches each threshold, and guide prompts are requested as they do. Clicks on a
 * full-screen trigger are raycast into the 3D scene and counted toward a map reward.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class MainWindow : BaseWindowWrapper<MainWindow>
{
    /// <summary>
    /// Static, so other code can reach the coin and diamond icons without a window reference; each
    /// InitCtrl run overwrites them.
    /// </summary>
    public static Transform TranCoin;
    public static Transform TranDiamond;
    // 按钮部分
    // 地图
    private Button btnMap;
    private Image imgMapBg;
    // 滑梯提速
    private Button btnSpeed;
    private Text txtSpeedUpgradeCoin;
    private AnimText txtSpeed;
    private Image imgSpeedBg;
    // 门票提价
    private Button btnTicket;
    private Text txtTicketUpgradeCoin;
    private AnimText txtTicket;
    private Image imgTicketBg;
    // 滑梯加座
    private Button btnCustomers;
    private Text txtCustomersUpgradeCoin;
    private AnimText txtCustomers;
    private Image imgCustomersBg;
    // 滑梯提速tip
    private GameObject goSpeedUpTip;
    private GameObject goTicketUpTip;
    private GameObject goCustomersUpTip;
    private GameObject goMapUnlockTip;
    private GameObject goOrnamentsUpTip;
    private GameObject goFacilityUpTip;
    // 人物等级
    private GameObject goRoleTip;
    /// <summary>
    /// 顶部信息区
    /// </summary>
    private RectTransform tranTop;
    private Button btnSetting;
    private Button btnOrnament;
    private Button btnFacility;
    private Button btnRole;
    private AnimText txtCoin;
    private Button btnLevelUp;
    private Text txtLevel;
    private Image imgExp;
    private RewardGameItem rewardItem;
    private RectTransform rtBtnContainer;
    //等級经验
    private Text txtAddExp;
    private Image imgCustomers;
    private Text txtTime;
    // 经验进度条
    private Image imgTicketFill;
    private Image imgLiftFill;
    private Image imgCustomerFill;
    // 钻石
    private AnimText txtDiamond;
    // 签到按钮
    private Button btnSign;
    // 转盘按钮
    private Button btnTurntable;
    // 按钮上的动画
    private Animator animTicket;
    private Animator animLift;
    private Animator animCustomer;
    // 按钮上的特效
    private ParticleSystem psTicket;
    private ParticleSystem psLift;
    private ParticleSystem psCustomer;
    private Sequence seq;
    private GameObject goFreeTicket;
    private GameObject goFreeSpeed;
    private GameObject goFreeCustomers;

    /// <summary>
    /// When one of these flags is true, a click on its upgrade button plays a rewarded ad instead
    /// of a paid upgrade. OnRefreshDataView sets each one back to false whenever its panel redraws.
    /// </summary>
    private bool isShowFreeTicket=false;
    private bool isShowFreeLifts=false;
    private bool isShowFreeCustomers=false;
    // 是否出现了地图解锁提示界面
    private const string unlockNewWorldKey = "unlockNewWorldKey";
    private bool appearUnlockNewWorldTip;
    /// <summary>
    /// Map data for the current map, cached in OnPreOpen and OnMapChange so PointerUp can check for
    /// a reward without a lookup on every click.
    /// </summary>
    private MapData curMap;
    /// <summary>
    /// Pointer-ups counted since the last reward or map change; it is reset in both places.
    /// </summary>
    private int clickCount;
    private EventTrigger etCtrl;
    /// <summary>
    /// The setter writes through to LocalSave, so the popup in RefreshTips fires at most once per
    /// save. InitCtrl loads the backing field directly, so loading does not write the value back.
    /// </summary>
    public bool AppearUnlockNewWorldTip
    {
        get => appearUnlockNewWorldTip;
        private set
        {
            appearUnlockNewWorldTip = value;
            LocalSave.SetBool(unlockNewWorldKey, value);
        }
    }
    // 初始化控件
    protected override void InitCtrl()
    {
        btnMap = Util.GetChildControl<Button>(gameObject, "Btns/BtnMap");
        imgMapBg = Util.GetChildControl<Image>(gameObject, "Btns/BtnMap/bg");
        btnSpeed = Util.GetChildControl<Button>(gameObject, "BtnLiftSpeed");
        txtSpeedUpgradeCoin = Util.GetChildControl<Text>(gameObject, "BtnLiftSpeed/cost");
        txtSpeed = Util.GetChildControl<AnimText>(gameObject, "BtnLiftSpeed/lv");
        imgSpeedBg = Util.GetChildControl<Image>(gameObject, "BtnLiftSpeed/off");
        btnTicket = Util.GetChildControl<Button>(gameObject, "BtnTicket");
        txtTicketUpgradeCoin = Util.GetChildControl<Text>(gameObject, "BtnTicket/cost");
        txtTicket = Util.GetChildControl<AnimText>(gameObject, "BtnTicket/lv");
        imgTicketBg = Util.GetChildControl<Image>(gameObject, "BtnTicket/off");
        btnCustomers = Util.GetChildControl<Button>(gameObject, "BtnCustomers");
        txtCustomersUpgradeCoin = Util.GetChildControl<Text>(gameObject, "BtnCustomers/cost");
        txtCustomers = Util.GetChildControl<AnimText>(gameObject, "BtnCustomers/lv");
        imgCustomersBg = Util.GetChildControl<Image>(gameObject, "BtnCustomers/off");
        // Tip objects are found through their RectTransform and kept as GameObjects, because only
        // their visibility is ever switched.
        goSpeedUpTip = Util.GetChildControl<RectTransform>(gameObject, "BtnLiftSpeed/Tip").gameObject;
        goTicketUpTip = Util.GetChildControl<RectTransform>(gameObject, "BtnTicket/Tip").gameObject;
        goCustomersUpTip = Util.GetChildControl<RectTransform>(gameObject, "BtnCustomers/Tip").gameObject;
        tranTop = Util.GetChildControl<RectTransform>(gameObject, "top");
        btnSetting = Util.GetChildControl<Button>(gameObject, "top/BtnSetting");
        txtCoin = Util.GetChildControl<AnimText>(gameObject, "top/TxtCurrency");
        btnLevelUp = Util.GetChildControl<Button>(gameObject, "top/btnLevelUp");
        txtLevel = Util.GetChildControl<Text>(gameObject, "top/TxtLevel");
        imgExp = Util.GetChildControl<Image>(gameObject, "top/exp/expFill");
        goMapUnlockTip = Util.GetChildControl<RectTransform>(gameObject, "Btns/BtnMap/Tip").gameObject;
        goOrnamentsUpTip = Util.GetChildControl<RectTransform>(gameObject, "Btns/BtnOrnaments/Tip").gameObject;
        goFacilityUpTip = Util.GetChildControl<RectTransform>(gameObject, "Btns/BtnFacility/Tip").gameObject;
        btnOrnament = Util.GetChildControl<Button>(gameObject, "Btns/BtnOrnaments");
        btnFacility = Util.GetChildControl<Button>(gameObject, "Btns/BtnFacility");
        rewardItem = Util.GetChildControl<RewardGameItem>(gameObject, "top/Reward");
        rtBtnContainer = Util.GetChildControl<RectTransform>(gameObject, "top/Btns");
        imgCustomers = Util.GetChildControl<Image>(gameObject, "BtnCustomers");
        btnRole = Util.GetChildControl<Button>(gameObject, "btnRole");
        txtAddExp = Util.GetChildControl<Text>(gameObject, "top/TxtAddExp");
        imgTicketFill = Util.GetChildControl<Image>(gameObject, "BtnTicket/exp/exp_fill");
        imgLiftFill = Util.GetChildControl<Image>(gameObject, "BtnLiftSpeed/exp/exp_fill");
        imgCustomerFill = Util.GetChildControl<Image>(gameObject, "BtnCustomers/exp/exp_fill");
        txtTime = Util.GetChildControl<Text>(gameObject, "btnRole/txtTime");
        goRoleTip = Util.GetChildControl<RectTransform>(gameObject, "btnRole/Tip").gameObject;
        animTicket = Util.GetChildControl<Animator>(gameObject, "BtnTicket/Bigupgrade");
        animLift = Util.GetChildControl<Animator>(gameObject, "BtnLiftSpeed/Bigupgrade");
        animCustomer = Util.GetChildControl<Animator>(gameObject, "BtnCustomers/Bigupgrade");
        // 特效
        psTicket = Util.GetChildControl<ParticleSystem>(gameObject, "BtnTicket/Bigupgrade");
        psLift = Util.GetChildControl<ParticleSystem>(gameObject, "BtnLiftSpeed/Bigupgrade");
        psCustomer = Util.GetChildControl<ParticleSystem>(gameObject, "BtnCustomers/Bigupgrade");
        txtDiamond = Util.GetChildControl<AnimText>(gameObject, "top/TxtDiamonds");
        TranCoin = Util.GetChildControl<Transform>(gameObject, "top/coin");
        TranDiamond = Util.GetChildControl<Transform>(gameObject, "top/Diamonds");
        btnSign = Util.GetChildControl<Button>(gameObject, "top/btnSign");
        // The sign-in button starts hidden. RefreshButton hides it again below level 16 and when
        // map 1 is unlocked, and otherwise leaves it alone.
        btnSign.gameObject.SetActive(false);
        btnTurntable = Util.GetChildControl<Button>(gameObject, "top/btnTurntable");
        goFreeTicket = Util.GetChildControl<Transform>(gameObject,"BtnTicket/Free").gameObject;
        goFreeSpeed = Util.GetChildControl<Transform>(gameObject, "BtnLiftSpeed/Free").gameObject;
        goFreeCustomers = Util.GetChildControl<Transform>(gameObject, "BtnCustomers/Free").gameObject;

        // The experience popup stays hidden until OnExpChange sees an active experience reward.
        txtAddExp.enabled = false;
        rewardItem.InitCtrl();
        // The popup flag is read into the field directly so the property setter does not save it
        // again.
        appearUnlockNewWorldTip = LocalSave.GetBool(unlockNewWorldKey);

        // Tall screens push the top bar down. For example, 2340x1080 gives 2.17, which is above 2,
        // so the bar moves 88 units down; 1920x1080 gives 1.78 and keeps its place.
        float ratioScreen = (float)Screen.height / Screen.width;
        if (ratioScreen > 2f)
        {
            tranTop.anchoredPosition += new Vector2(0, -88);
        }

        // The player level is the main scene's seat level, whatever map is current. The role
        // button needs 13, the same threshold RefreshButton uses.
        int level=Singleton<DataMgr>.Instance.GetDatasFromScene((int)GameScene.Main).customersData.Level;
        btnRole.gameObject.SetActive(level >= 13);
        goSpeedUpTip.SetActive(false);
        goTicketUpTip.SetActive(false);
        goCustomersUpTip.SetActive(false);

        // Full-screen EventTrigger whose pointer-up events drive PointerUp; GetUIPos also reads
        // its rect size.
        etCtrl = Util.GetChildControl<EventTrigger>(gameObject, "etCtrl");
    }

    // 打开界面的时候，界面的刷新
    protected override void OnPreOpen()
    {
        // The map button background is the "UI" sprite named after the current map.
        imgMapBg.overrideSprite = ObjectPool.GetSprite("UI", Singleton<MapMgr>.Instance.GetMapName(Singleton<MapMgr>.Instance.CurrentMapId));
        // Calls the double overload directly. It sets the coin text and redraws buttons, tips and
        // all three upgrade panels in one pass.
        OnGoldChange(Singleton<CurrencyMgr>.Instance.Gold);
        RefreshLevel();
        // Broadcasts an offline check each time the window opens.
        Send.SendMsg(SendType.CheckOffline);
        rewardItem.OnOpen();
        txtDiamond.SetTarget(Singleton<CurrencyMgr>.Instance.Diamond);

        // Seeds the role button timer from RoleMgr's current box time, the same way an
        // OpenBoxTimeChange message would.
        OnOpenBoxTimeChange(SingletonMonoBehavior<RoleMgr>.Instance.OpenBoxTime);
        // Cached so PointerUp can test HasReward without looking it up per click.
        curMap = Singleton<MapMgr>.Instance.GetMapDataByMapId(Singleton<MapMgr>.Instance.CurrentMapId);
    }

    // 监听消息
    protected override void InitMsg()
    {
        // BroadcastCallBack takes the object[] overload of OnGoldChange, which reads the new gold
        // from index 1.
        Send.RegisterMsg(SendType.GoldChange,new BroadcastCallBack( OnGoldChange));
        Send.RegisterMsg(SendType.DataInfoChange, new BroadcastCallBack(OnDataInfoChange));
        Send.RegisterMsg(SendType.MapChange, new BroadcastCallBack(OnMapChange));
        Send.RegisterMsg(SendType.ExpChange, new BroadcastCallBack(OnExpChange));
        Send.RegisterMsg(SendType.CanGradeUp, new BroadcastCallBack(OnCanGradeUp));
        Send.RegisterMsg(SendType.GradeChange, new BroadcastCallBack(OnGradeChange));
        Send.RegisterMsg(SendType.UpgradeDataChange, new BroadcastCallBack(OnUpgradeDataChange));
        Send.RegisterMsg(SendType.CloseNewWorldTipWindow, new BroadcastCallBack(OnCloseNewWorldTipWindow));
        Send.RegisterMsg(SendType.OpenBoxTimeChange, new BroadcastCallBack(OnOpenBoxTimeChange));
        Send.RegisterMsg(SendType.DataInfoAttributeChange, new BroadcastCallBack(OnDataInfoAttributeChange));
        Send.RegisterMsg(SendType.CompleteGuide, new BroadcastCallBack(OnCompleteGuide));
        Send.RegisterMsg(SendType.DiamondChange, new BroadcastCallBack(OnDiamondChange));
        btnSpeed.onClick.AddListener(OnBtnSpeedClick);
        btnTicket.onClick.AddListener(OnBtnPriceClick);
        btnCustomers.onClick.AddListener(OnBtnSeatsClick);
        btnMap.onClick.AddListener(OnBtnMapClick);
        btnSetting.onClick.AddListener(OnBtnSettingClick);
        btnOrnament.onClick.AddListener(OnBtnOrnamentClick);
        btnFacility.onClick.AddListener(OnBtnFacilityClick);
        btnLevelUp.onClick.AddListener(OnBtnLevelUpClick);
        btnRole.onClick.AddListener(OnBtnRole);
        btnSign.onClick.AddListener(OnBtnSign);
        btnTurntable.onClick.AddListener(OnBtnTurntable);
        rewardItem.InitMsg();

        // Only pointer-up is handled, so a click counts once, on release.
        Util.AddListener(etCtrl, EventTriggerType.PointerUp, PointerUp);
    }

    // 移除监听消息
    protected override void ClearMsg()
    {
        // Mirrors InitMsg entry for entry; any message or button added there needs a matching
        // removal here.
        Send.UnregisterMsg(SendType.GoldChange,new BroadcastCallBack( OnGoldChange));
        Send.UnregisterMsg(SendType.DataInfoChange, new BroadcastCallBack(OnDataInfoChange));
        Send.UnregisterMsg(SendType.MapChange, new BroadcastCallBack(OnMapChange));
        Send.UnregisterMsg(SendType.ExpChange, new BroadcastCallBack(OnExpChange));
        Send.UnregisterMsg(SendType.CanGradeUp, new BroadcastCallBack(OnCanGradeUp));
        Send.UnregisterMsg(SendType.GradeChange, new BroadcastCallBack(OnGradeChange));
        Send.UnregisterMsg(SendType.UpgradeDataChange, new BroadcastCallBack(OnUpgradeDataChange));
        Send.UnregisterMsg(SendType.CloseNewWorldTipWindow, new BroadcastCallBack(OnCloseNewWorldTipWindow));
        Send.UnregisterMsg(SendType.OpenBoxTimeChange, new BroadcastCallBack(OnOpenBoxTimeChange));
        Send.UnregisterMsg(SendType.DataInfoAttributeChange, new BroadcastCallBack(OnDataInfoAttributeChange));
        Send.UnregisterMsg(SendType.CompleteGuide, new BroadcastCallBack(OnCompleteGuide));
        Send.UnregisterMsg(SendType.DiamondChange, new BroadcastCallBack(OnDiamondChange));
        btnSpeed.onClick.RemoveListener(OnBtnSpeedClick);
        btnTicket.onClick.RemoveListener(OnBtnPriceClick);
        btnCustomers.onClick.RemoveListener(OnBtnSeatsClick);
        btnMap.onClick.RemoveListener(OnBtnMapClick);
        btnSetting.onClick.RemoveListener(OnBtnSettingClick);
        btnOrnament.onClick.RemoveListener(OnBtnOrnamentClick);
        btnFacility.onClick.RemoveListener(OnBtnFacilityClick);
        btnLevelUp.onClick.RemoveListener(OnBtnLevelUpClick);
        btnRole.onClick.RemoveListener(OnBtnRole);
        btnSign.onClick.RemoveListener(OnBtnSign);
        btnTurntable.onClick.RemoveListener(OnBtnTurntable);
        rewardItem.ClearMsg();

        Util.RemoveListener(etCtrl, EventTriggerType.PointerUp, PointerUp);
    }

    private void PointerUp(BaseEventData data)
    {
        // Screen-space position of the release, in pixels.
        Vector3 pointPos = ((PointerEventData)data).position;
        //从UI点击位置发射射线进行碰撞检测
        ShotRay(pointPos);
        // GetUIPos gives an offset from the trigger's centre in UI units, and TransformPoint turns
        // it into a world point. The z is then flattened to the window's plane.
        pointPos = transform.TransformPoint(GetUIPos(pointPos));
        pointPos.z = transform.position.z;
        clickCount++;
        // Example: on a map with a reward, the fifth release opens the collect window with
        // rewardCoin and resets the counter. On a map without one the counter keeps climbing, so
        // the first click after a reward appears fires at once.
        if(curMap!=null&&curMap.HasReward()&&clickCount>=5)
        {
            clickCount = 0;
            BaseWindowWrapper<CollectWindow>.Instance.SetData(CollectType.NewWorld, curMap.rewardCoin);
            Singleton<WindowMgr>.Instance.OpenWindow<CollectWindow>();
        }
        // Every release, rewarded or not, is reported to HBMgr with the world point.
        SingletonMonoBehavior<HBMgr>.Instance.CountClick(pointPos, true);
    }

    //射线检测点击碰撞
    private void ShotRay(Vector3 pointPos)
    {
        // A depth of 10 makes ScreenToWorldPoint return a point 10 units in front of the camera.
        // Only the direction from camera to that point matters for the ray.
        pointPos.z = 10;//最大射线距离
        pointPos = Camera.main.ScreenToWorldPoint(pointPos);
        Vector3 cameraPos = Camera.main.transform.position;
        Ray ray = new Ray(cameraPos, pointPos - cameraPos);
        RaycastHit hit;
        // Limits the cast to objects on the layer named "Ray".
        LayerMask layer = 1 << LayerMask.NameToLayer("Ray");
        // Casts out to 500 units. Only the nearest hit is examined, so a nearer collider on the
        // same layer hides a mascot behind it.
        if (Physics.Raycast(ray, out hit, 500, layer)) //返回碰撞信息
        {
            string tag = hit.collider.tag;
            if (tag == "Mascot")
            {
                // The collider sits on a child of the customer, so the CustomerView is taken from
                // its parent. Hits without one are ignored.
                CustomerView customer = hit.collider.transform.parent.GetComponent<CustomerView>();
                if (customer != null)
                {
                    SingletonMonoBehavior<CustomerMgr>.Instance.DinosaurClick(customer.id);
                }
            }
        }
    }

    //UI始点坐标转换
    private Vector2 GetUIPos(Vector2 clickPos)
    {
        // Scales the click from screen pixels to the trigger's rect size and shifts it so the rect
        // centre is the origin.
        Vector2 uiPos = Vector2.zero;

        Rect rect = etCtrl.gameObject.GetComponent<RectTransform>().rect;
        Vector2 uiSize = new Vector2(rect.width, rect.height);
        float screenSx = uiSize.x / Screen.width;//uiWidth相对屏幕width的比例
        float screenSy = uiSize.y / Screen.height;//uiHeight相对屏幕height的比例

        // Example: a rect of 1080x1920 on a 540x960 screen scales by 2. A click at (270,480)
        // becomes (540,960), minus half the size gives (0,0), the centre.
        uiPos = new Vector2(clickPos.x * screenSx, clickPos.y * screenSy) - new Vector2(uiSize.x/2, uiSize.y/2);//转换坐标

        return uiPos;
    }

    private void OnBtnFacilityClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<FacilityWindow>();
    }

    private void OnBtnOrnamentClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<OrnamentsWindow>();
    }

    private void OnBtnSettingClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<SettingWindow>();
    }

    private void OnMapChange(object[] _objs)
    {
        // The background uses the map id carried in the message, while curMap below is read from
        // MapMgr's current id.
        imgMapBg.overrideSprite = ObjectPool.GetSprite("UI", Singleton<MapMgr>.Instance.GetMapName((int)_objs[0]));
        // All three upgrade panels redraw because each map has its own data.
        RefreshAllData();
        // Clicks made on the old map do not count toward the new map's reward.
        clickCount = 0;
        curMap = Singleton<MapMgr>.Instance.GetMapDataByMapId(Singleton<MapMgr>.Instance.CurrentMapId);
    }

    void OnOpenBoxTimeChange(params object[] _objs)
    {
        // The payload must be a boxed float, because the unboxing cast fails on any other type.
        float time=(float)_objs[0];
        // A positive time shows the countdown and hides the tip. Zero or less shows the ready text
        // with its tip.
        if(time>0)
        {
            txtTime.text = ToolMgr.FormatTimeThree(time);
            goRoleTip.SetActive(false);
        }
        else
        {
            Util.SetText(txtTime, "New VIP client");
            goRoleTip.SetActive(true);
        }
    }

    void OnCompleteGuide(object[] _objs)
    {
        // Redraws only the seats panel, whose visibility on map 0 depends on guide state.
        OnRefreshDataView(Singleton<DataMgr>.Instance.GetCurrentDatas().customersData);
    }

    void OnDiamondChange(object[] _objs)
    {
        // Index 1 carries the new diamond total as a double, the same layout as gold messages.
        double diamond = (double)_objs[1];
        txtDiamond.SetTarget(diamond);
    }

    void OnBtnRole()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<RoleWindow>();

        // Opening the role window marks its guide done, so RefreshButton stops requesting guide 7.
        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.RoleBtn))
        {
            Singleton<GuideMgr>.Instance.GetGuideInfo(GuideId.RoleBtn).CompleteGuide();
        }
    }

    void RefreshAllData()
    {
        // Redraws seats, lift and ticket panels from the current map's data, in that order.
        OnRefreshDataView(Singleton<DataMgr>.Instance.GetCurrentDatas().customersData);
        OnRefreshDataView(Singleton<DataMgr>.Instance.GetCurrentDatas().liftData);
        OnRefreshDataView(Singleton<DataMgr>.Instance.GetCurrentDatas().ticketData);
    }

    private void OnBtnMapClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<MapWindow>();
        // Opening the map window completes the map guide, so RefreshButton stops requesting guide
        // 15.
        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.ShowMap))
        {
            Singleton<GuideMgr>.Instance.GetGuideInfo(GuideId.ShowMap).CompleteGuide();
        }
    }

    void OnDataInfoAttributeChange(params object[] _objs)
    {
        // Plays the "Show" trigger and the particle burst (including child systems) on the button
        // matching the changed data type. Any other type does nothing.
        BaseData data = (BaseData)_objs[0];
        switch (data.dataType)
        {
            case DataType.Price:
                animTicket.SetTrigger("Show");
                psTicket.Play(true);
                break;
            case DataType.Lifts:
                animLift.SetTrigger("Show");
                psLift.Play(true);
                break;
            case DataType.Seats:
                animCustomer.SetTrigger("Show");
                psCustomer.Play(true);
                break;
            default:
                break;
        }
    }

    void OnGoldChange(params object[] _objs)
    {
        // Unpacks the new gold from index 1 and passes it on to the double overload.
        OnGoldChange((double)_objs[1]);
    }

    void OnUpgradeDataChange(params object[] _objs)
    {
        // Upgrade data changes only affect the tips, not the buttons or panels.
        RefreshTips();
    }

    void OnGoldChange(double money)
    {
        // AnimText animates toward the target value instead of jumping to it.
        txtCoin.SetTarget(money);
        RefreshButton();
        RefreshTips();
        RefreshAllData();
    }

    void RefreshButton()
    {
        // Unlock thresholds are checked in order: role 13, turntable 14, ornaments 15, sign hidden
        // below 16, facility 17, map 20. Each unlocked button with an unfinished guide requests
        // guide 7, 9, 11, 14 or 15 on its target graphic.
        int playerLevel = Singleton<DataMgr>.Instance.GetDatasFromScene((int)GameScene.Main).customersData.Level;
        if (playerLevel >= 13)
        {
            btnRole.gameObject.SetActive(true);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.RoleBtn))
            {
                Send.SendMsg(SendType.RequestShowGuide, true, 7, btnRole.targetGraphic);
            }
        }
        else
        {
            btnRole.gameObject.SetActive(false);
        }

        if (playerLevel >= 14)
        {
            btnTurntable.gameObject.SetActive(true);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.TurntableBtn))
            {
                Send.SendMsg(SendType.RequestShowGuide, true, 9, btnTurntable.targetGraphic);
            }
        }
        else
        {
            btnTurntable.gameObject.SetActive(false);
        }

        if (playerLevel >= 15)
        {
            btnOrnament.gameObject.SetActive(true);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.OrnamentBtn))
            {
                // The ornament guide is only requested once map 0 has an upgrade available, so it
                // never points at an empty window.
                if (Singleton<OrnamentsMgr>.Instance.HasSomeUpgrade(0))
                {
                    Send.SendMsg(SendType.RequestShowGuide, true, 11, btnOrnament.targetGraphic);
                }
            }
        }
        else
        {
            btnOrnament.gameObject.SetActive(false);
        }

        // At 16 or above this method leaves the sign button as it is.
        if (playerLevel < 16)
        {
            btnSign.gameObject.SetActive(false);
        }

        if (playerLevel >= 17)
        {
            btnFacility.gameObject.SetActive(true);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.FacilityBtn))
            {
                // Like ornaments, the facility guide waits until map 0 has an upgrade available.
                if (Singleton<FacilityMgr>.Instance.HasSomeUpgrade(0))
                {
                    Send.SendMsg(SendType.RequestShowGuide, true, 14, btnFacility.targetGraphic);
                }
            }
        }
        else
        {
            btnFacility.gameObject.SetActive(false);
        }

        if (playerLevel >= 20)
        {
            btnMap.gameObject.SetActive(true);
            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.ShowMap))
            {
                Send.SendMsg(SendType.RequestShowGuide, true, 15, btnMap.targetGraphic);
            }
        }
        else
        {
            btnMap.gameObject.SetActive(false);
        }

        // These checks run after the level checks and override them. A finished facility or
        // ornament guide keeps its button visible even below its threshold.
        if (Singleton<GuideMgr>.Instance.IsComplete(GuideId.FacilityBtn))
        {
            btnFacility.gameObject.SetActive(true);
        }
        if (Singleton<GuideMgr>.Instance.IsComplete(GuideId.OrnamentBtn))
        {
            btnOrnament.gameObject.SetActive(true);
        }
        // Once map 1 is unlocked, role, ornament, facility and turntable stay visible regardless
        // of level, and sign stays hidden.
        if (Singleton<MapMgr>.Instance.IsMapUnLocked(1))
        {
            btnRole.gameObject.SetActive(true);
            btnOrnament.gameObject.SetActive(true);
            btnFacility.gameObject.SetActive(true);
            btnTurntable.gameObject.SetActive(true);
            btnSign.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 刷新各个提示界面
    /// </summary>
    void RefreshTips()
    {
        // Tips reflect the current map's ornament and facility upgrades, and whether any map can
        // be unlocked.
        goMapUnlockTip.SetActive(Singleton<MapMgr>.Instance.HasSomeUnlock());
        goOrnamentsUpTip.SetActive(Singleton<OrnamentsMgr>.Instance.HasSomeUpgrade(Singleton<MapMgr>.Instance.CurrentMapId));
        goFacilityUpTip.SetActive(Singleton<FacilityMgr>.Instance.HasSomeUpgrade(Singleton<MapMgr>.Instance.CurrentMapId));
        // 解锁了地图的弹窗
        if (Singleton<MapMgr>.Instance.HasSomeUnlock() && !AppearUnlockNewWorldTip)
        {
            AppearUnlockNewWorldTip = true;
            BaseWindowWrapper<UnlockNewWorldWindow>.Instance.SetData(true);
        }
    }

    void OnDataInfoChange(params object[] _objects)
    {
        BaseData data = (BaseData)_objects[0];
        OnRefreshDataView(data);
        // Only seat changes run guide and unlock checks, because the seat level is the player
        // level.
        if (data.dataType == DataType.Seats)
        {
            int playerLevel = Singleton<DataMgr>.Instance.GetDatasFromScene((int)GameScene.Main).customersData.Level;
            // Guide 3 points at the level-up button. It needs player level 6 or more, a grade-up
            // ready, and the player still at grade 1.
            if (playerLevel >= 6 && !Singleton<GuideMgr>.Instance.IsComplete(GuideId.GradeUpgradeBtn))
            {
                if (Singleton<GradeMgr>.Instance.CanGradeUp())
                {
                    if (Singleton<GradeMgr>.Instance.CurGrade == 1)
                    {
                        Send.SendMsg(SendType.RequestShowGuide, true, 3, btnLevelUp.targetGraphic);
                    }
                }
            }

            if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.Lift))
            {
                if (playerLevel >= 2)
                {
                    // Guide 2 is requested without a target graphic.
                    Send.SendMsg(SendType.RequestShowGuide, true, 2);
                }
            }
            // Refreshed here because a new seat level can cross an unlock threshold.
            RefreshButton();
        }
    }

    void OnRefreshDataView(BaseData data)
    {
        switch (data.dataType)
        {
            case DataType.Lifts:
                // On map 0 before the first upgrade, the button is hidden until the slide guide is
                // complete. Inside this branch IsComplete is false, so SetActive hides it;
                // finishing the guide sends later refreshes to the else branch.
                if(Singleton<MapMgr>.Instance.CurrentMapId == 0 && data.Level < 1 && !Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn))
                {
                    btnSpeed.gameObject.SetActive(Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn));
                }
                else
                {
                    btnSpeed.gameObject.SetActive(true);
                }
                txtSpeed.SetString(data.GetAttributeDes());
                // Maxed data shows the localized "Max" text instead of a cost.
                txtSpeedUpgradeCoin.text = data.IsMax() ? RefLanguage.GetValue("Max") : ToolMgr.GetCoinString(data.GetCost());
                // The "off" overlay is shown while an upgrade is not possible.
                imgSpeedBg.enabled = !data.CanUpgrade();
                // If the new progress is below the bar, the level has rolled over. For example,
                // 0.9 to 0.1 snaps the bar to 0 and then fills it to 0.1 over 0.3s, instead of
                // draining it backwards.
                if (imgLiftFill.fillAmount > data.GetExp())
                {
                    imgLiftFill.fillAmount = 0;
                }
                DOTween.To(() => imgLiftFill.fillAmount, x => imgLiftFill.fillAmount = x, data.GetExp(), 0.3f);
                isShowFreeLifts = false;
                goFreeSpeed.SetActive(isShowFreeLifts);
                break;
            case DataType.Price:
                // Same guide gate as the lift button; both wait for the slide guide.
                if (Singleton<MapMgr>.Instance.CurrentMapId == 0 && data.Level < 1 && !Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn))
                {
                    btnTicket.gameObject.SetActive(Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn));
                }
                else
                {
                    btnTicket.gameObject.SetActive(true);
                }
                txtTicket.SetString(data.GetAttributeDes());
                txtTicketUpgradeCoin.text = data.IsMax() ? RefLanguage.GetValue("Max") : ToolMgr.GetCoinString(data.GetCost());
                imgTicketBg.enabled = !data.CanUpgrade();
                if (imgTicketFill.fillAmount > data.GetExp())
                {
                    imgTicketFill.fillAmount = 0;
                }
                DOTween.To(() => imgTicketFill.fillAmount, x => imgTicketFill.fillAmount = x, data.GetExp(), 0.3f);
                isShowFreeTicket = false;
                goFreeTicket.SetActive(isShowFreeTicket);
                break;
            case DataType.Seats:
                btnCustomers.gameObject.SetActive(true);
                // On map 0 at level 0 the seat button follows guide completion. It is forced
                // visible and guide 1 is requested once the player has at least 90 gold and can
                // upgrade.
                if (Singleton<MapMgr>.Instance.CurrentMapId==0&&data.Level < 1)
                {
                    btnCustomers.gameObject.SetActive(Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn));
                    if (Singleton<CurrencyMgr>.Instance.Gold >= 90 && data.CanUpgrade())
                    {
                        // 滑梯加号引导
                        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn))
                        {
                            btnCustomers.gameObject.SetActive(true);
                            // Guide 1 targets the button's own Image found at "BtnCustomers".
                            Send.SendMsg(SendType.RequestShowGuide, true, 1, imgCustomers);
                        }
                    }
                }
                txtCustomers.SetString(data.GetAttributeDes());
                txtCustomersUpgradeCoin.text = data.IsMax() ? RefLanguage.GetValue("Max") : ToolMgr.GetCoinString(data.GetCost());
                imgCustomersBg.enabled = !data.CanUpgrade();
                if (imgCustomerFill.fillAmount > data.GetExp())
                {
                    imgCustomerFill.fillAmount = 0;
                }
                DOTween.To(() => imgCustomerFill.fillAmount, x => imgCustomerFill.fillAmount = x, data.GetExp(), 0.3f);
                isShowFreeCustomers = false;
                goFreeCustomers.SetActive(isShowFreeCustomers);
                break;
        }
    }

    void OnBtnSpeedClick()
    {
        if(isShowFreeLifts)
        {
            OnBtnFreeLifts();
        }
        else
        {
            // The paid path shows an interstitial ad before attempting the upgrade; TryUpgrade
            // handles the cost.
            Singleton<AdManager>.Instance.ShowInterAD();
            Singleton<DataMgr>.Instance.GetCurrentDatas().liftData.TryUpgrade();
        }
        
    }

    void OnBtnPriceClick()
    {
        if(isShowFreeTicket)
        {
            OnBtnFreeTicket();
        }
        else
        {
            Singleton<AdManager>.Instance.ShowInterAD();
            Singleton<DataMgr>.Instance.GetCurrentDatas().ticketData.TryUpgrade();
        }
        
    }

    void OnBtnSeatsClick()
    {
        // Completing the slide guide here also lets OnRefreshDataView stop hiding the lift and
        // ticket buttons on map 0.
        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.SlideUpgradeBtn))
        {
            Singleton<GuideMgr>.Instance.GetGuideInfo(GuideId.SlideUpgradeBtn).CompleteGuide();
        }
        if (isShowFreeCustomers)
        {
            OnBtnFreeSlide();
        }
        else
        {
            Singleton<AdManager>.Instance.ShowInterAD();
            Singleton<DataMgr>.Instance.GetCurrentDatas().customersData.TryUpgrade();
        }
        
    }

    void OnCanGradeUp(object[] _objs)
    {
        RefreshLevel();
    }

    void OnExpChange(params object[] _objs)
    {
        // Index 1 is the new bar progress as a float; index 0 is the amount gained as a double.
        SliderFill((float)_objs[1]);
        if (SingletonMonoBehavior<RewardMgr>.Instance.IsRewardUp(RewardType.Exp))
        {
            txtAddExp.enabled = true;
            txtAddExp.text = ToolMgr.GetCoinString("+", (double)_objs[0]);
            // The green colour also resets alpha to 1, undoing the previous popup's fade.
            txtAddExp.color = Color.green;
            // Killing the running sequence lets a new gain restart the popup instead of stacking
            // two tweens on it.
            if(seq != null)
            {
                seq.Kill();
            }
            txtAddExp.transform.localScale = Vector3.zero;
            // The popup starts at zero scale, waits 0.3s, grows to full size over 0.3s, then fades
            // out over 0.5s: about 1.1s in all.
            seq = DOTween.Sequence();
            seq.AppendInterval(0.3f);
            seq.Append(txtAddExp.transform.DOScale(Vector3.one, 0.3f));
            seq.Append(txtAddExp.DOFade(0, 0.5f));
        }
    }

    void OnGradeChange(params object[] _objs)
    {
        // A grade change can change the level button, the bar and which upgrades are available, so
        // both refresh.
        RefreshLevel();
        RefreshTips();
    }

    void OnCloseNewWorldTipWindow(params object[] _objs)
    {
        // Guide 16 on the map button follows the new-world popup only while some map can still be
        // unlocked.
        if (Singleton<MapMgr>.Instance.HasSomeUnlock())
        {
            Send.SendMsg(SendType.RequestShowGuide, true, 16, btnMap.targetGraphic);
        }
    }

    void OnShowAdBtn(params object[] _objs)
    {
        bool showAd = (bool)_objs[0];
        // Moves the top button container to -404.9 when the flag is true and to -260 otherwise,
        // over 0.5s.
        rtBtnContainer.DOAnchorPosY(showAd ? -404.9f : -260, 0.5f);
    }

    void RefreshLevel()
    {
        // The level-up button is visible exactly while a grade-up is available.
        bool showLevelUp = Singleton<GradeMgr>.Instance.CanGradeUp();
        btnLevelUp.gameObject.SetActive(showLevelUp);
        // Sets the bar immediately, unlike SliderFill, which tweens over 0.2s.
        imgExp.fillAmount = Singleton<GradeMgr>.Instance.GradeProgress();
        txtLevel.text = Utility.Text.Format("Lv {0}", Singleton<GradeMgr>.Instance.CurGrade);
    }

    void SliderFill(float value)
    {
        DOTween.To(() => imgExp.fillAmount, x => imgExp.fillAmount = x, value, 0.2f);
    }

    void OnBtnLevelUpClick()
    {
        // The level-up itself goes through the OpenLevelCollect broadcast; this window does not
        // change the grade.
        Send.SendMsg(SendType.OpenLevelCollect);
        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.GradeUpgradeBtn))
        {
            // Completed only at grade 1, matching the grade-1 check that requests guide 3 in
            // OnDataInfoChange.
            if (Singleton<GradeMgr>.Instance.CurGrade == 1)
            {
                Singleton<GuideMgr>.Instance.GetGuideInfo(GuideId.GradeUpgradeBtn).CompleteGuide();
            }
        }
    }

    void OnBtnTurntable()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<TurntableWindow>();
        // Opening the turntable completes its guide, so RefreshButton stops requesting guide 9.
        if (!Singleton<GuideMgr>.Instance.IsComplete(GuideId.TurntableBtn))
        {
            Singleton<GuideMgr>.Instance.GetGuideInfo(GuideId.TurntableBtn).CompleteGuide();
        }
    }

    void OnBtnSign()
    {
    }

    void OnBtnFreeTicket()
    {
        // The ad click is logged right after the rewarded ad is requested, whether or not it is
        // finished.
        Singleton<AdManager>.Instance.ShowReward(RewardADType.FreeUpgradeTicket, SuccessFreeTicket, FailFreeTicket);
        Singleton<GameAnalytics>.Instance.LogAdClick(RewardADType.FreeUpgradeTicket);
    }

    void SuccessFreeTicket(string id)
    {
        // The reward calls LevelUp directly instead of TryUpgrade, so this path goes through no
        // cost check here.
        Singleton<DataMgr>.Instance.GetCurrentDatas().ticketData.LevelUp();
    }

    void FailFreeTicket()
    {

    }

    void OnBtnFreeLifts()
    {
        Singleton<AdManager>.Instance.ShowReward(RewardADType.FreeUpgradeLifts, SuccessFreeLifts, FailFreeLifts);
        Singleton<GameAnalytics>.Instance.LogAdClick(RewardADType.FreeUpgradeLifts);
    }

    void SuccessFreeLifts(string id)
    {
        // Same rewarded path for the lift, levelling the current map's lift data.
        Singleton<DataMgr>.Instance.GetCurrentDatas().liftData.LevelUp();
    }

    void FailFreeLifts()
    {

    }

    void OnBtnFreeSlide()
    {
        Singleton<AdManager>.Instance.ShowReward(RewardADType.FreeUpgradeSlide, SuccessFreeSlide, FailFreeSlide);
        Singleton<GameAnalytics>.Instance.LogAdClick(RewardADType.FreeUpgradeSlide);
    }

    void SuccessFreeSlide(string id)
    {
        // Same rewarded path for seats, levelling the current map's seat data.
        Singleton<DataMgr>.Instance.GetCurrentDatas().customersData.LevelUp();
    }

    void FailFreeSlide()
    {

    }
}
