/*
 * Drives a withdrawal window: it shows the current HB count with an approximate money value, turns
 * the withdrawal configs held by HBSDKMgr into tier buttons split across two panels by config
 * type, and lets the player pick a tier and request a withdrawal. HBRedeemBtn wraps one pooled
 * tier button and calls back into the window instance to check tier order and to become the
 * selection, while HBRedeemTypeBtn switches which panel is visible. Messages registered in InitMsg
 * refresh the list, count, bind state and a floating gain label. The selection, curSelectBtn, is
 * shared state, and every change to it goes through SelectBtn, which repaints all buttons and the
 * finger hints.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包提现界面
/// </summary>
public class HBRedeemWindow : BaseWindowWrapper<HBRedeemWindow>
{
    private Button btnClose;
    private Button btnRedeem;
    private Text txtHB;
    private Text txtMoney;
    private Button btnRecord;
    private Button btnBind;
    private Text txtBind;
    private Image imgWXLock;
    private Image imgBind;

    private Transform infoPanel;
    private Text txtInfoDesc;
    private Button btnSign;

    private Transform QuickPanel;
    private Transform MoneyPanel;
    private GameObject quickBtnGo;
    private GameObject moneyBtnGo;
    /// <summary>
    /// Button pools for the two panels; they only grow, and slots beyond the current config count
    /// are cleared and hidden by RefreshList rather than destroyed.
    /// </summary>
    private List<HBRedeemBtn> quickBtnList = new List<HBRedeemBtn>();
    private List<HBRedeemBtn> moneyBtnList = new List<HBRedeemBtn>();
    private List<HBWithDrawConfig> configList = new List<HBWithDrawConfig>();

    /// <summary>
    /// The one tier chosen for withdrawal, or null; RefreshBtn, ShowTutorial and OnRedeemClick all
    /// read it.
    /// </summary>
    private HBRedeemBtn curSelectBtn = null;


    /// <summary>
    /// Seconds counted by Update while the first-withdrawal hint is pending; reset only in
    /// OnPreOpen, so each opening gets a fresh maxHideTime window.
    /// </summary>
    private float curHideTime = 0f;
    private float maxHideTime = 5f;

    private Transform Finger;

    private Image imgGet;
    private Text txtGet;
    /// <summary>
    /// Resting local position of the gain label, captured once in InitCtrl so every GetHB animation
    /// starts from the same place.
    /// </summary>
    private Vector3 posGet;

    /// <summary>
    /// Handles to the running move/fade tweens, kept so a new gain can kill an unfinished animation
    /// before restarting it.
    /// </summary>
    Tweener tweener;
    Tweener tweener2;

    private  List<HBRedeemTypeBtn> redeemTypeBtnList = new List<HBRedeemTypeBtn>();
    /// <summary>
    /// Not reset between openings, so the window reopens on the last chosen panel; on the first
    /// opening it holds the enum's default value.
    /// </summary>
    private HBRedeemType curRedeemType;

    Text txtFBCount;
    Transform redeemFB;
    Text txtRedeemFB;

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "imgBG/btnClose");
        btnRedeem = Util.GetChildControl<Button>(gameObject, "imgBG/btnRedeem");

        txtHB = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/txtHB");
        txtMoney = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/txtMoney");

        btnRecord = Util.GetChildControl<Button>(gameObject, "imgBG/Scroll/layout/Cur/btnRecord");

        btnBind = Util.GetChildControl<Button>(gameObject, "imgBG/Scroll/layout/Bind/btnBind");
        txtBind = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Bind/btnBind/Text");
        imgWXLock = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Bind/btnBind/btnBindUnActive");
        imgBind = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Bind/btnBind/imgBind");

        infoPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Info");
        txtInfoDesc = Util.GetChildControl<Text>(gameObject, "imgBG/Info/Text");
        btnSign = Util.GetChildControl<Button>(gameObject, "imgBG/Info/btnSign");

        QuickPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Quick");
        MoneyPanel = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Money");
        // Hidden templates: RefreshList clones these under the same parent to make new tier
        // buttons, so the templates themselves never show.
        quickBtnGo = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Quick/buttons/go").gameObject;
        quickBtnGo.SetActive(false);
        moneyBtnGo = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Money/buttons/go").gameObject;
        moneyBtnGo.SetActive(false);

        Finger = Util.GetChildControl<Transform>(gameObject, "imgBG/btnRedeem/Finger");
        Finger.gameObject.SetActive(false);

        imgGet = Util.GetChildControl<Image>(gameObject, "imgBG/Scroll/layout/Cur/imgGet");
        txtGet = Util.GetChildControl<Text>(gameObject, "imgBG/Scroll/layout/Cur/imgGet/txtGet");
        // Captured before the label is hidden so later animations can restore it.
        posGet = imgGet.transform.localPosition;
        imgGet.gameObject.SetActive(false);

        // Each type button carries its panel type and calls SelectRedeemType on click.
        redeemTypeBtnList.Add(new HBRedeemTypeBtn(Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/TypeBtn/layout/btnNewer").gameObject,HBRedeemType.Newer ));
        redeemTypeBtnList.Add(new HBRedeemTypeBtn(Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/TypeBtn/layout/btnNotLimit").gameObject,HBRedeemType.NotLimit ));

        txtFBCount = Util.GetChildControl<Text>(gameObject, "imgBG/FB/txtCount");
        redeemFB = Util.GetChildControl<Transform>(gameObject, "imgBG/btnRedeem/layout/FB");
        redeemFB.gameObject.SetActive(false);
        txtRedeemFB = Util.GetChildControl<Text>(gameObject, "imgBG/btnRedeem/layout/FB/txtCount");

        firstRedeemFinger = Util.GetChildControl<Transform>(gameObject, "imgBG/Scroll/layout/Redeem/Finger");
        firstRedeemFinger.gameObject.SetActive(false);
    }

    protected override void OnPreOpen()
    {
        // The list is read from withDrawList right after this request; until an HBWithDraw message
        // or DelayRefresh rebuilds it, the buttons show whatever list the manager holds at this
        // moment.
        Singleton<HBSDKMgr>.Instance.GetWithDrawConfigList(false);

        curHideTime = 0f;

        RefreshHBBean();

        configList = Singleton<HBSDKMgr>.Instance.withDrawList;
        RefreshList();

        // Clears any selection left from the previous opening before the bind state and panel are
        // restored.
        SelectBtn(null);

        Singleton<HBSDKMgr>.Instance.SendEvent("cashPopOpen", "{'source':'14'}");


        RefreshBind();
        // Reapplies the remembered panel; it also clears the selection again and repaints the type
        // buttons.
        SelectRedeemType(curRedeemType);
        ShowTutorial();
    }

    protected override void OnOpen()
    {
    
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnCloseClick);
        btnRedeem.onClick.AddListener(OnRedeemClick);
        btnRecord.onClick.AddListener(OnRecordClick);
        btnBind.onClick.AddListener(OnBindClick);

        // Every handler registered here is removed in ClearMsg with the same delegate, so the two
        // methods must be kept in step.
        Send.RegisterMsg(SendType.HBWithDraw, HBWithDraw);
        Send.RegisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.RegisterMsg(SendType.WXBindMsg, WXBindMsg);
        Send.RegisterMsg(SendType.GetHB, GetHB);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnCloseClick);
        btnRedeem.onClick.RemoveListener(OnRedeemClick);
        btnRecord.onClick.RemoveListener(OnRecordClick);
        btnBind.onClick.RemoveListener(OnBindClick);

        Send.UnregisterMsg(SendType.HBWithDraw, HBWithDraw);
        Send.UnregisterMsg(SendType.HBBeansChange, HBBeansChange);
        Send.UnregisterMsg(SendType.WXBindMsg, WXBindMsg);
        Send.UnregisterMsg(SendType.GetHB, GetHB);
    }

    /// <summary>
    /// Shows "+N" for the amount in objs[0]: it kills older tweens, resets position and alpha,
    /// raises the label 100 units over 0.5 s, then fades image and text over 1 s.
    /// </summary>
    private void GetHB(object[] objs)
    {
        int HBCount = (int)objs[0];

        txtGet.text = "+" + HBCount;

        if (tweener != null)
            tweener.Kill();
        if (tweener2 != null)
            tweener2.Kill();

        imgGet.transform.localPosition = posGet;
        ResetColor();
        imgGet.gameObject.SetActive(true);

        tweener = imgGet.transform.DOLocalMoveY(posGet.y + 100, 0.5f).OnComplete(() =>
        {
            // tweener is reassigned to the fade so a later gain can kill the fade as well as the
            // move.
            tweener = imgGet.DOFade(0, 1);
            tweener2 = txtGet.DOFade(0, 1);
        });
    }

    /// <summary>
    /// Restores full alpha on both label parts, since the previous animation may have faded them to
    /// zero.
    /// </summary>
    void ResetColor()
    {
        Color c = imgGet.color;
        c.a = 1;

        Color c2 = txtGet.color;
        c2.a = 1;

        imgGet.color = c;
        txtGet.color = c2;
    }

    /// <summary>
    /// Runs on a withdrawal result: it rebuilds the tier buttons from the manager list, shows the
    /// result message with a success or failure event chosen by code 0, then revalidates the
    /// selection.
    /// </summary>
    private void HBWithDraw(object[] objs)
    {
        var result = (HBWithDrawResult)objs[0];

        // The list is re-read from the manager before the selection check below, which needs the
        // updated residue values.
        configList = Singleton<HBSDKMgr>.Instance.withDrawList;
        RefreshList();

        if (result != null && !string.IsNullOrEmpty(result.msg))
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(result.msg);
            if (result.code == 0)
            {
                Singleton<HBSDKMgr>.Instance.SendEvent("cashPopInBtnSucCli", "{'source':'14'}");
            }
            else
            {
                Singleton<HBSDKMgr>.Instance.SendEvent("cashPopInBtnFailCli", "{'source':'14'}");
            }
        }

        // After a withdrawal a one-time tier may have used its last count, or a shorter list may
        // have cleared the selected button. Keeping it selected would leave the redeem button
        // pointing at an unusable tier, so the selection is dropped instead.
        if (curSelectBtn != null && (curSelectBtn.config == null || (curSelectBtn.config.type != 2 && curSelectBtn.config.residue <= 0)))
        {
            SelectBtn(null);
            return;
        }

        // Reselecting the same button repaints selection marks, the redeem sprite and the hint
        // against the rebuilt data.
        SelectBtn(curSelectBtn);
    }

    private void HBBeansChange(object[] objs)
    {
        RefreshHBBean();
    }

    /// <summary>
    /// On code 0 the bind widgets are refreshed and an event is sent; any other code only shows the
    /// returned message.
    /// </summary>
    private void WXBindMsg(object[] objs)
    {
        var result = (WXBindInfo)objs[0];
        if (result.code == 0)
        {
            RefreshBind();

            Singleton<HBSDKMgr>.Instance.SendEvent("WX_BIND", "");
        }
        else
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip(result.msg);
        }
    }

    public void OnCloseClick()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<HBRedeemWindow>();
        Singleton<HBSDKMgr>.Instance.SendEvent("cashPopClose", "{'source':'14'}");
    }

    void OnRecordClick()
    {
        Singleton<WindowMgr>.Instance.OpenWindow<HBRecordWindow>();
    }

    /// <summary>
    /// Only a selected, withdrawable tier is sent. The first successful click while the hint is
    /// pending marks it done, and at most one delayed list refresh is scheduled while
    /// coDelayRefresh is non-null.
    /// </summary>
    void OnRedeemClick()
    {
        if (curSelectBtn != null && curSelectBtn.CanWithDraw())
        {
            Singleton<HBSDKMgr>.Instance.WithDraw(curSelectBtn.config.id);

            if (SingletonMonoBehavior<HBMgr>.Instance.HBRedeem == false && SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick)
            {
                SingletonMonoBehavior<HBMgr>.Instance.HBRedeem = true;
                ShowTutorial();
            }

            if (coDelayRefresh == null)
                coDelayRefresh = CoDelegator.Coroutine(DelayRefresh());
        }
    }


   Coroutine coDelayRefresh;

    /// <summary>
    /// Waits 2 seconds, requests the config list again with true, and rebuilds the buttons;
    /// clearing coDelayRefresh lets the next redeem click schedule another refresh.
    /// </summary>
    IEnumerator DelayRefresh()
    {
        yield return new WaitForSeconds(2);

        Singleton<HBSDKMgr>.Instance.GetWithDrawConfigList(true);
        RefreshList();
        coDelayRefresh = null;

        CoDelegator.StopCoroutineEx(DelayRefresh());
    }

    void OnBindClick()
    {
        // Binding is requested only while unbound; the result arrives later through the WXBindMsg
        // message.
        if (!Singleton<HBSDKMgr>.Instance.IsWXBind())
        {
            Singleton<HBSDKMgr>.Instance.WXBind();
        }
    }



    /// <summary>
    /// While the hint is pending (HBRedeemClick set, HBRedeem not), adds each frame's deltaTime;
    /// after maxHideTime (5 s) it marks the hint done so ShowTutorial hides the fingers.
    /// </summary>
    private void Update()
    {
        if (SingletonMonoBehavior<HBMgr>.Instance.HBRedeem == false && SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick)
        {
            curHideTime += Time.deltaTime;
            if (curHideTime >= maxHideTime)
            {
                SingletonMonoBehavior<HBMgr>.Instance.HBRedeem = true;
                ShowTutorial();
            }
        }
    }

    /// <summary>
    /// The one place the selection changes; null deselects. The redeem FB cost badge is shown only
    /// for a type 1 config and shows its fjBeans value.
    /// </summary>
    public void SelectBtn(HBRedeemBtn _btn)
    {       
        curSelectBtn = _btn;
        RefreshBtn();

        redeemFB.gameObject.SetActive(_btn != null && _btn.config.type == 1);
        if (_btn != null)
        {
            txtRedeemFB.text = _btn.config.fjBeans.ToString();
        }

        ShowTutorial();
    }


    void RefreshBind()
    {
        bool isBind = Singleton<HBSDKMgr>.Instance.IsWXBind();
        // Disabling the Button component stops further bind clicks once bound, while the lock and
        // bind images appear.
        btnBind.enabled = !isBind;

        txtBind.text = isBind ? "已绑定" : "绑微信";
        imgWXLock.gameObject.SetActive(isBind);
        imgBind.gameObject.SetActive(isBind);
    }


    /// <summary>
    /// Splits configList in its own order: type 2 configs go to the money panel and every other
    /// type to the quick panel. Each list fills its pool from index 0, cloning the template when
    /// the pool is short. With 3 quick configs and 5 pooled quick buttons, buttons 0 to 2 get data
    /// and 3 to 4 are cleared and hidden.
    /// </summary>
    void RefreshList()
    {
        txtFBCount.text = Singleton<HBSDKMgr>.Instance.curFBCount.ToString();

        List<HBWithDrawConfig> newerList = new List<HBWithDrawConfig>();
        List<HBWithDrawConfig> notLimitList = new List<HBWithDrawConfig>();
        for (int i = 0; i < configList.Count; i++)
        {
            if (configList[i].type != 2)
            {
                newerList.Add(configList[i]);
            }
            else
            {
                notLimitList.Add(configList[i]);
            }
        }

        for (int i = 0; i < newerList.Count; i++)
        {
            if (quickBtnList.Count <= i)
            {
                GameObject go = GameObject.Instantiate(quickBtnGo, quickBtnGo.transform.parent);
              
                quickBtnList.Add(new HBRedeemBtn(go, HBRedeemType.Newer));
            }

            quickBtnList[i].SetData(newerList[i]);
        }

        for (int i = newerList.Count; i < quickBtnList.Count; i++)
        {
            quickBtnList[i].ClearData();
        }

        for (int i = 0; i < notLimitList.Count; i++)
        {
            if (moneyBtnList.Count <= i)
            {
                GameObject go = GameObject.Instantiate(moneyBtnGo, moneyBtnGo.transform.parent);
                moneyBtnList.Add(new HBRedeemBtn(go, HBRedeemType.NotLimit));
            }

            moneyBtnList[i].SetData(notLimitList[i]);
        }

        for (int i = notLimitList.Count; i < moneyBtnList.Count; i++)
        {
            moneyBtnList[i].ClearData();
        }
    }

    /// <summary>
    /// Lets every pooled button update its selected mark, then picks the redeem button sprite from
    /// whether the selection can be withdrawn.
    /// </summary>
    void RefreshBtn()
    {
        for (int i = 0; i < quickBtnList.Count; i++)
        {
            quickBtnList[i].Refresh(curSelectBtn);
        }
        for (int i = 0; i < moneyBtnList.Count; i++)
        {
            moneyBtnList[i].Refresh(curSelectBtn);
        }

        ToolMgr.SetSprite(btnRedeem.GetComponent<Image>(), (curSelectBtn != null && curSelectBtn.CanWithDraw()) ? "bt_reviews_yes" : "bt_reviews_no", "UI", false);

    }

    /// <summary>
    /// The count is scaled down by 1000 and truncated to one decimal place: 12345 becomes 12.345,
    /// then 12, then 1.2, shown as about 1.2 yuan.
    /// </summary>
    void RefreshHBBean()
    {        
        int hbCount = Singleton<HBSDKMgr>.Instance.curHBCount;

        txtHB.text = hbCount.ToString();

        float money = hbCount / 1000f;
        money = (int)money / 10f;

        txtMoney.text = "约：" + money + "元";
    }

    /// <summary>
    /// Shows finger hints only while HBRedeemClick is set and HBRedeem is not, and only with at
    /// least 3000 from GetBeansAmount. The tier finger shows with no selection and the redeem
    /// finger with one.
    /// </summary>
    void ShowTutorial()
    {
        int hb = Singleton<HBSDKMgr>.Instance.GetBeansAmount();

        if (SingletonMonoBehavior<HBMgr>.Instance.HBRedeemClick == false)
            return;

        for (int i = 0; i < quickBtnList.Count; i++)
        {
            // The tier finger is updated only if some quick button's balance equals 0.3; otherwise
            // it keeps its previous state.
            if(quickBtnList[i].config != null && quickBtnList[i].config.balance == 0.3f)
            {
                firstRedeemFinger.gameObject.SetActive(SingletonMonoBehavior<HBMgr>.Instance.HBRedeem == false && curSelectBtn == null && hb >= 3000);
                break;
            }
        }

        Finger.gameObject.SetActive(SingletonMonoBehavior<HBMgr>.Instance.HBRedeem == false && curSelectBtn != null && hb >= 3000);
    }

    /// <summary>
    /// Clearing the selection first keeps a button from the hidden panel from staying selected
    /// while the other panel is shown.
    /// </summary>
    public void SelectRedeemType(HBRedeemType type)
    {
        SelectBtn(null);

        curRedeemType = type;
        for (int i = 0; i < redeemTypeBtnList.Count; i++)
        {
            redeemTypeBtnList[i].Refresh(curRedeemType);
        }

        QuickPanel.gameObject.SetActive(curRedeemType == HBRedeemType.Newer);
        MoneyPanel.gameObject.SetActive(curRedeemType == HBRedeemType.NotLimit);
    }

    /// <summary>
    /// Quick tiers must be taken in order. Scanning back from the clicked button, preBtn ends on
    /// the earliest button of the unbroken run of earlier buttons that still have residue. With
    /// residues [1, 1, 0], clicking index 2 gives preBtn = index 0 and false. Money tiers, and any
    /// other type, always pass.
    /// </summary>
    public bool CheckCanUse(HBRedeemBtn btn,out HBRedeemBtn preBtn)
    {
        preBtn = null;

        int index = 0;
        switch (btn.type)
        {
            case HBRedeemType.Newer:
                for (int i = 0; i < quickBtnList.Count; i++)
                {
                    if(quickBtnList[i] == btn)
                    {
                        index = i;
                        break;
                    }
                }
                break;
            case HBRedeemType.NotLimit:
                return true;
        }
        // If the button isn't found, index stays 0 and this loop does nothing, so the check
        // passes.
        for (int i = index-1; i >= 0; i--)
        {
            if(quickBtnList[i].config.residue <= 0)
            {
                break;
            }
            preBtn = quickBtnList[i];
        }
        return preBtn == null;
    }

    Transform firstRedeemFinger;
}

/// <summary>
/// Wraps one pooled tier button: it holds its config and panel type, shows balance, remaining-count
/// tip and a mask when unusable, and on click asks the window to select it.
/// </summary>
public class HBRedeemBtn
{
    private GameObject go;
    private Button btnClick;

    private Image imgSelect;
    private Text txtMoney;

    private Image imgTip;
    private Text txtTip;

    private Image imgMask;

    /// <summary>
    /// Last applied selection state, compared in Refresh so the select image is toggled only on a
    /// change.
    /// </summary>
    private HBBtnState state;
    public HBWithDrawConfig config;
    public HBRedeemType type;
    private Transform finger;



    public HBRedeemBtn(GameObject _go,HBRedeemType _type)
    {
        this.go = _go;
        this.type = _type;

        btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);

        imgSelect = Util.GetChildControl<Image>(go, "imgSelect");
        txtMoney = Util.GetChildControl<Text>(go, "txtMoney");

        imgTip = Util.GetChildControl<Image>(go, "imgTip");
        txtTip = Util.GetChildControl<Text>(go, "imgTip/txtTip");

        imgMask = Util.GetChildControl<Image>(go, "imgMask");
        imgMask.gameObject.SetActive(false);

        RefreshUI();
    }

    public void SetData(HBWithDrawConfig _config)
    {
        config = _config;

        RefreshUI();

        go.SetActive(true);

    }

    /// <summary>
    /// The button is hidden and, with no config, CanWithDraw returns false for it.
    /// </summary>
    public void ClearData()
    {
        config = null;

        go.SetActive(false);

    }

    /// <summary>
    /// Tier order is checked before availability, so clicking a later tier shows a tip naming the
    /// balance of the earlier tier to withdraw first.
    /// </summary>
    void OnClick()
    {
        HBRedeemBtn preBtn = null;
        if (!BaseWindowWrapper<HBRedeemWindow>.Instance.CheckCanUse(this,out preBtn))
        {
            BaseWindowWrapper<MsgTipWindow>.Instance.ShowTip("请先提现" + preBtn.config.balance + "元");
            return;
        }

        if (!CanWithDraw())
            return;

        BaseWindowWrapper<HBRedeemWindow>.Instance.SelectBtn(this);
    }

    public void Refresh(HBRedeemBtn _btn)
    {
        HBBtnState eState = (this == _btn) ? ( HBBtnState.Select) : (HBBtnState.UnSelect);
        if(state != eState)
        {
            state = eState;
            imgSelect.gameObject.SetActive(state == HBBtnState.Select);
        }
    }

    /// <summary>
    /// Only a type 1 config gets the remaining-count text, and its tip shows only while residue is
    /// above zero; the mask covers any tier that can't be withdrawn.
    /// </summary>
    void RefreshUI()
    {
        imgSelect.gameObject.SetActive(state == HBBtnState.Select);

        if (config != null)
        {
            switch (config.type)
            {
                case 1:
                    txtTip.text = "剩余" + config.residue + "次";
                    break;
            }


            imgTip.gameObject.SetActive((config.type == 1) && config.residue > 0);

            imgMask.gameObject.SetActive(!CanWithDraw());
   

            txtMoney.text = config.balance + "元";
        }
    }

    /// <summary>
    /// Type 2 tiers are always withdrawable when present; other types need a positive residue.
    /// </summary>
    public bool CanWithDraw()
    {   
        return config != null && (config.type == 2 || config.residue > 0);
    }

}

/// <summary>
/// One of the two tabs that choose which tier panel is visible; it repaints itself from the
/// window's current type.
/// </summary>
public class HBRedeemTypeBtn
{
    private GameObject go;
    private HBRedeemType type;

    private Image imgBG;
    private Image imgSelect;
    private Outline outline;

    private Text txtDesc;

    private Button btnClick;

    public HBRedeemTypeBtn(GameObject _go,HBRedeemType _type)
    {
        this.go = _go;
        this.type = _type;

        this.imgBG = go.GetComponent<Image>();
        this.imgSelect = Util.GetChildControl<Image>(go, "Image");
        this.outline = go.GetComponent<Outline>();
        this.txtDesc = Util.GetChildControl<Text>(go, "Text");

        this.btnClick = go.GetComponent<Button>();
        btnClick.onClick.AddListener(OnClick);
    }

    /// <summary>
    /// Background, outline, text colour and select image all switch together between a selected and
    /// an unselected look.
    /// </summary>
    public void Refresh(HBRedeemType curType)
    {
        imgBG.color = ToolMgr.HexToColor(type == curType ? "DAF8C4" : "F3D48C");
        outline.effectColor = ToolMgr.HexToColor(type == curType ? "4F8B39" : "A86532");

        txtDesc.color = ToolMgr.HexToColor(type == curType ? "4F8B39" : "A86532");

        imgSelect.gameObject.SetActive(type == curType);
    }

    void OnClick()
    {
        BaseWindowWrapper<HBRedeemWindow>.Instance.SelectRedeemType(type);
    }
}
