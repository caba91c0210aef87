using System.Collections;
using UnityEngine;

/// <summary>
/// The launcher the scene holds: creates the managers and the native-callback object, then opens
/// the main window and starts the park.
/// </summary>
public class GameLaunch : MonoBehaviour
{
    private IEnumerator Start()
    {
        new GameObject("HBMgr").AddComponent<HBMgr>();
        new GameObject("XSSdkCallback").AddComponent<XSSdkCallback>();
        new GameObject("HBFlyCtrl").AddComponent<HBFlyCtrl>();
        Singleton<ScoreMgr>.Instance.Init();
        SingletonMonoBehavior<GpLog>.Instance.Init();
        // One frame later HBMgr's Start has read the SDK, so the main window shows its beans.
        yield return null;
        Singleton<WindowMgr>.Instance.OpenWindow<MainWindow>();
        SingletonMonoBehavior<HBDropCtrl>.Instance.Init(Util.GetChildControl<Transform>(BaseWindowWrapper<MainWindow>.Instance.gameObject, "HBDrop").gameObject);
        new GameObject("CustomerMgr").AddComponent<CustomerMgr>();
    }
}
