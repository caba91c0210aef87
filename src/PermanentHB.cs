/*
 * Keeps a side button that slides in after a cooldown taken from HBSDKMgr, shows a per-second
 * countdown, then slides out and waits for the cooldown again. Update alternates between these two
 * phases using btnShow and one shared curTime. A click pauses the countdown while HBMgr shows an
 * ad: success hides the button at once, and failure resumes the countdown. Each show and each hide
 * is announced with a DoubleBtnShow message.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 常驻右侧红包
/// </summary>
public class PermanentHB : SingletonMonoBehavior<PermanentHB> {
    private Button button;

    private float offsetX = -500f;
    private float showTime = 120f; //第一次弹出

    /// <summary>
    /// Holds the last seconds value written to the label, so the text changes only when the rounded
    /// value changes.
    /// </summary>
    private int countTime = 60; //倒计时
    private float hideTime = 60;  //倒计时
    private Vector3 btnPos;
    private Text txtTime;
    private bool btnShow = false;
    
    
    private float curTime = 0f;
    public bool pause = false;

    private void Awake() {
        button = Util.GetChildControl<Button>(gameObject, "Button");
        
        button.gameObject.SetActive(false);
        btnPos = button.transform.localPosition;
        txtTime = Util.GetChildControl<Text>(gameObject, "Button/txtTime");
        // The SDK cooldown replaces the 120 default before the first Update.
        showTime = Singleton<HBSDKMgr>.Instance.GetHBCD(HBCDType.UpLeft);
        InitMsg();
        
    }

    private void OnDestroy() {
        ClearMsg();
    }

    private void InitMsg() {
        button.onClick.AddListener(OnClick);
    }

    private void ClearMsg() {
        button.onClick.RemoveListener(OnClick);
    }

    private void OnClick() {
        pause = true;
        SingletonMonoBehavior<HBMgr>.Instance.ShowHBInterAD(HBSDKMgr.REWARD_ID_UPRIGHTER, true, CallBack);
    }

    private void CallBack(bool success) {
        pause = false;
        if (success) {
            HideBtn();
        }
    }
    private void ShowBtn()
    {
        if (!button.gameObject.activeSelf)
        {
            button.enabled = true;
            // The button starts 500 units left of its resting spot and tweens back over 0.5
            // seconds.
            button.transform.localPosition = btnPos + new Vector3(offsetX, 0, 0);
            button.gameObject.SetActive(true);
            button.transform.DOLocalMoveX(btnPos.x, 0.5f);
            btnShow = true;
            Send.SendMsg(SendType.DoubleBtnShow,true,false); //左侧红包
        }
    }

    public void HideBtn() {
        // Disabling the Button component blocks clicks during the slide-out; the object is
        // deactivated when the tween completes.
        button.enabled = false;
        button.transform.DOLocalMoveX(btnPos.x + offsetX, 0.5f).OnComplete(() => { button.gameObject.SetActive(false); });
        btnShow = false;
        // The hidden phase starts from zero, also when an ad hides the button mid-countdown.
        curTime = 0;
        showTime = Singleton<HBSDKMgr>.Instance.GetHBCD(HBCDType.UpLeft);
        Send.SendMsg(SendType.DoubleBtnShow,false,false); //左侧红包
    }

    private void Update()
    {
        if (!btnShow)
        {
            curTime += Time.deltaTime;
            if (curTime >= showTime)
            {
                curTime = 0;
                // Clearing pause lets the new countdown run even if an earlier ad callback never
                // came back.
                pause = false;
                ShowBtn();
            }
        }
        else if (!pause)
        {
            curTime += Time.deltaTime;
            // Example: hideTime 60 and curTime 12.4 give 47.6, which rounds to 48 and shows as
            // 48s.
            int _count = Mathf.RoundToInt(hideTime - curTime);
            if (_count != countTime) {
                countTime = _count;
                txtTime.text = countTime + "s";
            }

            if (curTime >= hideTime)
            {
                curTime = 0;
                HideBtn();
            }
        }
    }
}
