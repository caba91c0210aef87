/// <summary>
/// Adds no members to CloseableWindow&lt;SettingWindow&gt;; all its behaviour comes from that base.
/// </summary>
public class SettingWindow : CloseableWindow<SettingWindow>
{
}
