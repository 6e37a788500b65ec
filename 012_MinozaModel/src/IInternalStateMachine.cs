/*
 * A state machine that receives its transiter and can report whether a state is reachable.
 */
using System;

namespace Minoza.Model
{
    public interface IInternalStateMachine : IStateMachine, IReadOnlyStateMachine
    {
        void InitializeTransitions(IInternalStateTransiter stateTransiter);
        Boolean IsReachable(State state);
    }
}
