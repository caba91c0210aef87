/*
 * A button that shows the current count from HBSDKMgr and HBMgr's dot flag, redrawing on
 * HBBeansChange and HBCheckRedDot messages. Clicking sets the redeem-click flag and opens
 * HBRedeemWindow. InitCtrl must run before the other methods, which use the controls it finds;
 * ClearMsg undoes InitMsg.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardGameItem : MonoBehaviour
{
    private Text txtHB;
    private Button btn;
    private GameObject goRedDot;

    public void InitCtrl()
    {
        txtHB = Util.GetChildControl<Text>(gameObject, "txtHB");
        btn = GetComponent<Button>();
        goRedDot = Util.GetChildControl<RectTransform>(gameObject, "redDot").gameObject;
    }

    public void OnOpen()
    {
        Refresh();
    }

    public void InitMsg()
    {
        btn.onClick.AddListener(OnClick);
        Send.RegisterMsg(SendType.HBBeansChange, Refresh);
        Send.RegisterMsg(SendType.HBCheckRedDot, Refresh);
    }

    public void ClearMsg()
    {
        btn.onClick.RemoveListener(OnClick);
        Send.UnregisterMsg(SendType.HBBeansChange, Refresh);
        Send.UnregisterMsg(SendType.HBCheckRedDot, Refresh);
    }

    /// <summary>
    /// The params signature lets it be registered as a BroadcastCallBack directly and still be
    /// called with no arguments from OnOpen.
    /// </summary>
    private void Refresh(params object[] objs)
    {
        txtHB.text = ToolMgr.AcCoin(Singleton<HBSDKMgr>.Instance.curHBCount);
        goRedDot.SetActive(HBMgr.Instance.HBDotTip);
    }

    private void OnClick()
    {
        // The setter persists the flag through LocalSave at once.
        HBMgr.Instance.HBRedeemClick = true;
        Singleton<WindowMgr>.Instance.OpenWindow<HBRedeemWindow>();
    }
}
