/// <summary>
/// Adds no members to CloseableWindow&lt;MapWindow&gt;; all its behaviour comes from that base.
/// </summary>
public class MapWindow : CloseableWindow<MapWindow>
{
}
