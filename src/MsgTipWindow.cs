/*
 * Shows a one-line message that closes itself about 1.5 seconds after it opens. ShowTip sets the
 * text, opens the window through WindowMgr and moves it to the end of its parent's children so it
 * draws above its siblings. Update advances a timer and closes the window once the timer reaches
 * closeTime; the close button only jumps the timer forward.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 消息提示窗口
/// </summary>
public class MsgTipWindow : BaseWindowWrapper<MsgTipWindow> {
    private Text txtTitle;
    private Button btnClose;

    private float closeTime = 1.5f;
    private float curTime;

    protected override void InitCtrl() {
        txtTitle = Util.GetChildControl<Text>(gameObject, "imgBG/txtTitle");
        btnClose = Util.GetChildControl<Button>(gameObject, "btnClose");
    }

    protected override void OnPreOpen() {
        curTime = 0;
    }

    protected override void OnOpen() {
    }

    protected override void InitMsg() {
        btnClose.onClick.AddListener(OnCloseClick);
    }

    protected override void ClearMsg() {
        btnClose.onClick.RemoveListener(OnCloseClick);
    }

    public void ShowTip(string titleStr) {
        Util.SetText(txtTitle, titleStr);
        Singleton<WindowMgr>.Instance.OpenWindow<MsgTipWindow>();
        transform.SetAsLastSibling();
    }


    private void OnCloseClick() {
        // Closing is left to Update, which sees the full time reached and closes on its next
        // frame.
        curTime = closeTime;
    }

    private void Update() {
        curTime += Time.deltaTime;
        if (curTime >= closeTime) {
            // The timer is reset so a later ShowTip gets the full duration; OnPreOpen also resets
            // it.
            curTime = 0;
            Singleton<WindowMgr>.Instance.CloseWindow<MsgTipWindow>();
        }
    }
}
