/*
 * Opens and closes the single window instance that BaseWindowWrapper<T>.Instance gives; LoadWindow
 * builds one from the Resources prefab UI/ plus the type name, under the modal canvas. Opening
 * registers messages only when the window was hidden, so repeated opens do not register twice, and
 * closing clears them.
 */
using UnityEngine;

public class WindowMgr : Singleton<WindowMgr>
{
    internal T LoadWindow<T>() where T : BaseWindowWrapper<T>
    {
        GameObject go = GameObject.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), UIRootTwoD.Instance.modalCanvas.transform);
        go.name = typeof(T).Name;
        T window = Util.AddMissingComponent<T>(go);
        // The window is deactivated before CallInitCtrl runs, so the first OpenWindow finds it
        // hidden and runs CallInitMsg.
        go.SetActive(false);
        window.CallInitCtrl();
        return window;
    }

    public void OpenWindow<T>() where T : BaseWindowWrapper<T>
    {
        T window = BaseWindowWrapper<T>.Instance;
        if (!window.gameObject.activeSelf)
        {
            window.CallInitMsg();
            window.CallOnPreOpen();
            window.gameObject.SetActive(true);
        }
        else
        {
            window.CallOnPreOpen();
        }
        window.CallOnOpen();
        // Moving it last in its parent draws it above its siblings.
        window.transform.SetAsLastSibling();
    }

    public void CloseWindow<T>() where T : BaseWindowWrapper<T>
    {
        T window = BaseWindowWrapper<T>.Instance;
        // Closing a hidden window does nothing, so CallClearMsg runs only after a matching
        // CallInitMsg.
        if (window.gameObject.activeSelf)
        {
            window.CallClearMsg();
            window.gameObject.SetActive(false);
            window.CallOnClose();
        }
    }
}
