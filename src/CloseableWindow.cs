using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A window whose contents are not in this project: it only closes again on its close button.
/// </summary>
public class CloseableWindow<T> : BaseWindowWrapper<T> where T : CloseableWindow<T>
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

    protected virtual void OnBtnClose()
    {
        Singleton<WindowMgr>.Instance.CloseWindow<T>();
    }
}
