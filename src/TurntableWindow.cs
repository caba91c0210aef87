/// <summary>
/// Adds nothing to CloseableWindow, so its btnClose child closes TurntableWindow through WindowMgr.
/// </summary>
public class TurntableWindow : CloseableWindow<TurntableWindow>
{
}
