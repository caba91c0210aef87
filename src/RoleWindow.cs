/// <summary>
/// Adds nothing to CloseableWindow, so its btnClose child closes RoleWindow through WindowMgr.
/// </summary>
public class RoleWindow : CloseableWindow<RoleWindow>
{
}
