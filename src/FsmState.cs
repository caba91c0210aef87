/*
 * Base for states: hooks for enter, update and leave, plus a per-state table of event handlers
 * that Fsm.FireEvent reaches through OnEvent. Events without a subscriber are ignored.
 */
using System.Collections.Generic;
using Framework;

namespace Fsm
{
    public delegate void FsmEventHandler<T>(Ifsm<T> fsm, object sender, object userData) where T : class;

    public abstract class FsmState<T> where T : class
    {
        private Dictionary<EventId, FsmEventHandler<T>> eventHandlers = new Dictionary<EventId, FsmEventHandler<T>>();

        protected internal virtual void OnEnter(Ifsm<T> fsm)
        {
        }

        protected internal virtual void OnUpdate(Ifsm<T> fsm)
        {
        }

        protected internal virtual void OnLeave(Ifsm<T> fsm, bool isShutDown)
        {
        }

        protected void SubscribeEvent(EventId eventId, FsmEventHandler<T> eventHandler)
        {
            // A missing key leaves handler null, and null plus a delegate is that delegate, so the
            // first subscribe needs no special case.
            eventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handler);
            eventHandlers[eventId] = handler + eventHandler;
        }

        protected void UnSubscribeEvent(EventId eventId, FsmEventHandler<T> eventHandler)
        {
            if (eventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handler))
            {
                // Removing the last handler can leave null, which OnEvent checks for.
                eventHandlers[eventId] = handler - eventHandler;
            }
        }

        internal void OnEvent(Ifsm<T> fsm, object sender, EventId eventId, object userData)
        {
            if (eventHandlers.TryGetValue(eventId, out FsmEventHandler<T> handler) && handler != null)
            {
                handler(fsm, sender, userData);
            }
        }
    }
}
