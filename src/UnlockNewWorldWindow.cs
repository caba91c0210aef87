/// <summary>
/// Opens itself through WindowMgr only when SetData gets true, and on closing broadcasts
/// CloseNewWorldTipWindow after the base close has run.
/// </summary>
public class UnlockNewWorldWindow : CloseableWindow<UnlockNewWorldWindow>
{
    public void SetData(bool show)
    {
        if (show)
        {
            Singleton<WindowMgr>.Instance.OpenWindow<UnlockNewWorldWindow>();
        }
    }

    protected override void OnBtnClose()
    {
        base.OnBtnClose();
        Send.SendMsg(SendType.CloseNewWorldTipWindow);
    }
}
