/// <summary>
/// The facility window, with only the close behaviour of CloseableWindow.
/// </summary>
public class FacilityWindow : CloseableWindow<FacilityWindow>
{
}
