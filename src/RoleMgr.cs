/*
 * Counts the box timer down each frame from DataMgr's boxTime, stopping at zero.
 */
using System;
using UnityEngine;

public class RoleMgr : SingletonMonoBehavior<RoleMgr>
{
    public float OpenBoxTime;

    private void Awake()
    {
        OpenBoxTime = Singleton<DataMgr>.Instance.data.boxTime;
    }

    private void Update()
    {
        if (OpenBoxTime <= 0)
        {
            return;
        }
        float old = OpenBoxTime;
        OpenBoxTime = Math.Max(0, OpenBoxTime - Time.deltaTime);
        // Sends only when the whole-second part changes or zero is reached, e.g. 3.02 to 2.99
        // sends, 2.99 to 2.97 does not; at zero Update returns early, so no further messages
        // follow.
        if ((int)old != (int)OpenBoxTime || OpenBoxTime == 0)
        {
            Send.SendMsg(SendType.OpenBoxTimeChange, OpenBoxTime);
        }
    }
}
