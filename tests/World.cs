using System;
using System.Collections;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Puts the game back to a first start between tests: an empty scene, no saved values, no manager
/// or message handler left from an earlier test, and the console captured in Log.
/// </summary>
public static class World
{
    public static StringWriter Log;

    public static void Fresh()
    {
        Log = new StringWriter();
        Console.SetOut(Log);
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Screen.width = 1080;
        Screen.height = 1920;
        foreach (Type type in typeof(GameLaunch).Assembly.GetTypes())
        {
            Type baseType = type.BaseType;
            if (baseType != null && baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(Singleton<>))
            {
                baseType.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
        }
        ((IDictionary)typeof(Send).GetField("handlers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        CustomerMgr.SlideSpeedAdd = 1;
    }

    /// <summary>
    /// A fresh game started as the example host starts it.
    /// </summary>
    public static void Start()
    {
        Fresh();
        Program.MakeScene();
        Program.Wait(0.1f);
    }
}
