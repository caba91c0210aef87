/// <summary>
/// Adds nothing to CloseableWindow, so its btnClose child closes OrnamentsWindow through WindowMgr.
/// </summary>
public class OrnamentsWindow : CloseableWindow<OrnamentsWindow>
{
}
