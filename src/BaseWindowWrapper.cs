/*
 * Base for windows that exist once per type: Instance asks WindowMgr to load the window the first
 * time it is read and keeps it. Subclasses override the empty virtual hooks, and the internal Call
 * methods expose them to WindowMgr.
 */
using UnityEngine;

public class BaseWindowWrapper<T> : MonoBehaviour where T : BaseWindowWrapper<T>
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // Unity's null check also treats a destroyed window as null, so it is loaded again.
            if (instance == null)
            {
                instance = Singleton<WindowMgr>.Instance.LoadWindow<T>();
            }
            return instance;
        }
    }

    protected virtual void InitCtrl()
    {
    }

    protected virtual void OnPreOpen()
    {
    }

    protected virtual void OnOpen()
    {
    }

    protected virtual void OnClose()
    {
    }

    protected virtual void InitMsg()
    {
    }

    protected virtual void ClearMsg()
    {
    }

    // WindowMgr reaches the window's steps through these.
    internal void CallInitCtrl()
    {
        InitCtrl();
    }

    internal void CallOnPreOpen()
    {
        OnPreOpen();
    }

    internal void CallOnOpen()
    {
        OnOpen();
    }

    internal void CallOnClose()
    {
        OnClose();
    }

    internal void CallInitMsg()
    {
        InitMsg();
    }

    internal void CallClearMsg()
    {
        ClearMsg();
    }
}
