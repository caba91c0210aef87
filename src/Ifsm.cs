/*
 * State machine contract for owner T: read the owner, fire events, and switch to a state type
 * bound to T.
 */
using Framework;

namespace Fsm
{
    public interface Ifsm<T> where T : class
    {
        T Owner { get; }

        void FireEvent(object sender, EventId eventId, object userData = null);

        void ChangeState<TState>() where TState : FsmState<T>;
    }
}
