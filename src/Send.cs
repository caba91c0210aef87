/*
 * A static message bus: callbacks register per SendType, and SendMsg calls each registered
 * callback in registration order with the given arguments.
 */
using System.Collections.Generic;

public delegate void BroadcastCallBack(params object[] objs);

public static class Send
{
    private static Dictionary<SendType, List<BroadcastCallBack>> handlers = new Dictionary<SendType, List<BroadcastCallBack>>();

    public static void RegisterMsg(SendType type, BroadcastCallBack callBack)
    {
        if (!handlers.TryGetValue(type, out List<BroadcastCallBack> list))
        {
            list = new List<BroadcastCallBack>();
            handlers.Add(type, list);
        }
        // Duplicates are kept, so a callback registered twice runs twice, and one UnregisterMsg
        // removes only one copy.
        list.Add(callBack);
    }

    public static void UnregisterMsg(SendType type, BroadcastCallBack callBack)
    {
        if (handlers.TryGetValue(type, out List<BroadcastCallBack> list))
        {
            list.Remove(callBack);
        }
    }

    public static void SendMsg(SendType type, params object[] objs)
    {
        if (handlers.TryGetValue(type, out List<BroadcastCallBack> list))
        {
            // Iterates a copy, so callbacks may register or unregister during dispatch; a callback
            // removed mid-dispatch is still called this time.
            foreach (BroadcastCallBack callBack in list.ToArray())
            {
                callBack(objs);
            }
        }
    }
}
