/*
 * A small state machine for one owner: states are registered once by runtime type, Start enters
 * the first, ChangeState leaves the current state and enters the next, and Update and FireEvent go
 * to the current state only. Start must come before any other call, and nothing may follow
 * Shutdown, since both cases leave CurrentState unset.
 */
using System;
using System.Collections.Generic;
using Framework;

namespace Fsm
{
    public class Fsm<T> : Ifsm<T> where T : class
    {
        private Dictionary<Type, FsmState<T>> states = new Dictionary<Type, FsmState<T>>();

        public T Owner { get; private set; }

        public FsmState<T> CurrentState { get; private set; }

        public Fsm(T owner, params FsmState<T>[] states)
        {
            Owner = owner;
            foreach (FsmState<T> state in states)
            {
                // Dictionary.Add throws on a second state of the same type.
                this.states.Add(state.GetType(), state);
            }
        }

        public void Start<TState>() where TState : FsmState<T>
        {
            CurrentState = states[typeof(TState)];
            CurrentState.OnEnter(this);
        }

        public void Update()
        {
            CurrentState.OnUpdate(this);
        }

        public void Shutdown()
        {
            CurrentState.OnLeave(this, true);
            CurrentState = null;
        }

        public void ChangeState<TState>() where TState : FsmState<T>
        {
            CurrentState.OnLeave(this, false);
            CurrentState = states[typeof(TState)];
            CurrentState.OnEnter(this);
        }

        public void FireEvent(object sender, EventId eventId, object userData = null)
        {
            CurrentState.OnEvent(this, sender, eventId, userData);
        }
    }
}
