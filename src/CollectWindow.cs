/*
 * A reward window: SetData shows a coin amount, and the collect button adds that amount to gold
 * and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectWindow : BaseWindowWrapper<CollectWindow>
{
    private Text txtCoin;
    private Button btnCollect;
    private double coin;

    protected override void InitCtrl()
    {
        txtCoin = Util.GetChildControl<Text>(gameObject, "txtCoin");
        btnCollect = Util.GetChildControl<Button>(gameObject, "btnCollect");
    }

    public void SetData(CollectType type, double value)
    {
        // Kept for the collect button; SetData must run before it is pressed, or zero gold is
        // added.
        coin = value;
        txtCoin.text = ToolMgr.GetCoinString(coin);
    }

    protected override void InitMsg()
    {
        btnCollect.onClick.AddListener(OnBtnCollect);
    }

    protected override void ClearMsg()
    {
        btnCollect.onClick.RemoveListener(OnBtnCollect);
    }

    private void OnBtnCollect()
    {
        Singleton<CurrencyMgr>.Instance.AddGold(coin);
        Singleton<WindowMgr>.Instance.CloseWindow<CollectWindow>();
    }
}
