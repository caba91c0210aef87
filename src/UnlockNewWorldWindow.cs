using UnityEngine;
using UnityEngine.UI;

public class UnlockNewWorldWindow : BaseWindowWrapper<UnlockNewWorldWindow>
{
    private Button btnClose;

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
    }

    public void SetData(bool show)
    {
        if (show)
        {
            Singleton<WindowMgr>.Instance.OpenWindow<UnlockNewWorldWindow>();
        }
    }

    protected override void InitMsg()
    {
        btnClose.onClick.AddListener(OnBtnClose);
    }

    protected override void ClearMsg()
    {
        btnClose.onClick.RemoveListener(OnBtnClose);
    }

    private void OnBtnClose()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<UnlockNewWorldWindow>();
        Send.SendMsg(SendType.CloseNewWorldTipWindow);
    }
}
