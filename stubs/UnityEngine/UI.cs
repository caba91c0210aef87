// Stands in for Unity's UI components (UnityEngine.UI), events (UnityEngine.Events) and pointer
// events (UnityEngine.EventSystems).
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            calls.Add(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            calls.Remove(call);
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick
    }

    public class EventTrigger : MonoBehaviour
    {
        public List<Entry> triggers = new List<Entry>();

        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// Only pointer-up entries can fire in this stub; Unity's EventTrigger also dispatches
        /// enter, exit, down, click and other events.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == EventTriggerType.PointerUp)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        float m_fillAmount = 1f;
        Sprite m_overrideSprite;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get { return m_overrideSprite != null ? m_overrideSprite : sprite; }
            set { m_overrideSprite = value; }
        }

        public float fillAmount
        {
            get { return m_fillAmount; }
            set { m_fillAmount = Mathf.Clamp01(value); }
        }

        // Placeholder sprites have no size of their own, so the rect keeps its size.
        public void SetNativeSize()
        {
        }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    /// <summary>
    /// Nothing here invokes onClick; Unity's Button invokes it on a pointer click or a submit.
    /// </summary>
    public class Button : UIBehaviour
    {
        Graphic m_targetGraphic;

        public UnityEvent onClick = new UnityEvent();

        public Graphic targetGraphic
        {
            // With no graphic assigned, this stub falls back to a Graphic on the same object;
            // Unity's getter returns only the assigned one.
            get { return m_targetGraphic != null ? m_targetGraphic : GetComponent<Graphic>(); }
            set { m_targetGraphic = value; }
        }
    }

    public class Outline : UIBehaviour
    {
        public Color effectColor = new Color(0, 0, 0, 0.5f);
    }
}
