/*
 * The host's part of the game: builds the scene that the engine would load (the camera with the
 * replay follower and the launcher), then plays frames from commands read on standard input.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void MakeScene()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 10, -10);
        camera.AddComponent<Camera>().orthographicSize = 20;
        GameObject over = new GameObject("targetOver");
        over.transform.position = new Vector3(0, 8, -10);
        camera.AddComponent<smoothFollow_video>().targetOver = over.transform;
        new GameObject("GameLaunch").AddComponent<GameLaunch>();
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.RoundToInt(seconds * 30); i++)
        {
            Engine.Step(1f / 30);
        }
    }

    public static Transform UIRoot()
    {
        return UIRootTwoD.Instance.modalCanvas.transform;
    }

    public static void Main()
    {
        string screen = Environment.GetEnvironmentVariable("SCREEN");
        if (!string.IsNullOrEmpty(screen))
        {
            string[] size = screen.Split('x');
            Screen.width = int.Parse(size[0]);
            Screen.height = int.Parse(size[1]);
        }
        MakeScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    Wait(float.Parse(arg, CultureInfo.InvariantCulture));
                    break;
                case "tap":
                    if (!Tap(arg))
                    {
                        Console.WriteLine("no active button at " + arg);
                    }
                    break;
                case "touch":
                    string[] xy = arg.Split(' ');
                    Touch(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                    break;
                case "sdk":
                    Sdk(arg);
                    break;
                case "show":
                    Show(arg == "" ? UIRoot() : Find(arg), "");
                    break;
                case "quit":
                    return;
                case "":
                    break;
                default:
                    Console.WriteLine("commands: wait S | tap PATH | touch X Y | sdk JSON | show [PATH] | quit");
                    break;
            }
        }
    }

    public static bool Tap(string path)
    {
        Transform target = Find(path);
        Button button = target != null ? target.GetComponent<Button>() : null;
        if (button == null || !button.enabled || !button.gameObject.activeInHierarchy)
        {
            return false;
        }
        button.onClick.Invoke();
        return true;
    }

    /// <summary>
    /// A finger lifted at a screen point: the pointer-up of the active full-screen EventTrigger.
    /// </summary>
    public static void Touch(float x, float y)
    {
        PointerEventData data = new PointerEventData();
        data.position = new Vector2(x, y);
        UnityEngine.Object.FindObjectOfType<EventTrigger>().OnPointerUp(data);
    }

    /// <summary>
    /// A message from the native SDK, delivered on the next frame.
    /// </summary>
    public static void Sdk(string json)
    {
        com.unity3d.player.UnityPlayer.UnitySendMessage("XSSdkCallback", "callback", json);
        Engine.Step(1f / 30);
    }

    /// <summary>
    /// Transform.Find below the UI root, preferring an active object where several share a name
    /// (rows cloned from a template keep the template's name); NAME:N is the N-th active one,
    /// counted from 1. A path starting with '/' is a scene path (e.g. /CustomerMgr for the park).
    /// </summary>
    public static Transform Find(string path)
    {
        if (path.StartsWith("/"))
        {
            GameObject go = GameObject.Find(path.Substring(1));
            return go != null ? go.transform : null;
        }
        Transform t = UIRoot();
        foreach (string segment in path.Split('/'))
        {
            string[] name = segment.Split(':');
            int n = name.Length > 1 ? int.Parse(name[1]) : 1;
            Transform found = null;
            foreach (Transform child in t)
            {
                if (child.name == name[0] && (found == null || !found.gameObject.activeSelf) && (!child.gameObject.activeSelf || --n == 0))
                {
                    found = child;
                }
            }
            if (found == null)
            {
                return null;
            }
            t = found;
        }
        return t;
    }

    public static void Show(Transform t, string indent)
    {
        if (t == null || !t.gameObject.activeSelf)
        {
            return;
        }
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0}{1} ({2:0.#},{3:0.#}){4}{5}{6}{7}", indent, t.name,
            t.localPosition.x, t.localPosition.y,
            t.GetComponent<Button>() != null ? " [button]" : "",
            image != null && !image.enabled ? " [hidden]" : "",
            image != null && image.fillAmount < 1 ? string.Format(CultureInfo.InvariantCulture, " fill={0:0.##}", image.fillAmount) : "",
            text != null && text.enabled ? " \"" + text.text + "\"" : ""));
        foreach (Transform child in t)
        {
            Show(child, indent + "  ");
        }
    }
}
