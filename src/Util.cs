/*
 * UI helpers: find a component at a child path, logging an error when it is absent; get or add a
 * component; and add or remove EventTrigger callbacks, with one shared entry per event type.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Util
{
    public static T GetChildControl<T>(GameObject go, string path) where T : Component
    {
        Transform child = go.transform.Find(path);
        // A missing child and a child without T lead to the same logged error and a null return,
        // so callers that dereference the result fail at that point.
        T control = child == null ? null : child.GetComponent<T>();
        if (control == null)
        {
            Debug.LogError("GetChildControl: no " + typeof(T).Name + " at " + go.name + "/" + path);
            return null;
        }
        return control;
    }

    public static void SetText(Text text, string str)
    {
        text.text = str;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    public static void AddListener(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        // Reusing the entry for this event type means repeated calls add callbacks to one entry
        // rather than adding entries.
        EventTrigger.Entry entry = trigger.triggers.Find(e => e.eventID == type);
        if (entry == null)
        {
            entry = new EventTrigger.Entry();
            entry.eventID = type;
            trigger.triggers.Add(entry);
        }
        entry.callback.AddListener(action);
    }

    public static void RemoveListener(EventTrigger trigger, EventTriggerType type, UnityAction<BaseEventData> action)
    {
        EventTrigger.Entry entry = trigger.triggers.Find(e => e.eventID == type);
        // When no entry exists for the type, nothing happens.
        if (entry != null)
        {
            entry.callback.RemoveListener(action);
        }
    }
}
