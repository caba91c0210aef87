using UnityEngine;
using UnityEngine.UI;

public class FacilityWindow : BaseWindowWrapper<FacilityWindow>
{
    private Button btnClose;

    protected override void InitCtrl()
    {
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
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
        Singleton<WindowMgr>.Instance.CloseWindow<FacilityWindow>();
    }
}
