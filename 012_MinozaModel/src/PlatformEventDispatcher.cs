using System;
using System.Collections.Generic;
using Minoza.Model.PlatformAccess;

namespace Minoza.Model
{
    public class PlatformEventDispatcher: IPlatformEventDispatcher
    {
        private readonly IStateMachine _stateMachine;
        private readonly Dictionary<State, Tuple<Action, Action<PlatformError>>> _shutDownActions = new Dictionary<State, Tuple<Action, Action<PlatformError>>>();

        public PlatformEventDispatcher(IStateMachine stateMachine)
        {
            _stateMachine = stateMachine;
        }

        /// <summary>
        /// Registers the shut down actions to invoke while in the given state.
        /// </summary>
        public void AddShutDownActions(State state, Action requestShutDownAction, Action<PlatformError> emergencyShutDownAction)
        {
            // Registering again for the same state replaces the earlier pair of actions.
            _shutDownActions[state] = Tuple.Create(requestShutDownAction, emergencyShutDownAction);
        }

        /// <summary>
        /// Requests from the platform to power off.
        /// The requestShutDownAction registered for the current state is invoked.
        /// </summary>
        public void RequestShutDown()
        {
            // A state with no registered actions ignores the request. Only the actions for the
            // state current at call time are run.
            if (!_shutDownActions.TryGetValue(_stateMachine.CurrentState, out var shutDownActions))
                return;

            shutDownActions.Item1.Invoke();
        }

        /// <summary>
        /// Asks for an emergency shut down from the platform because some critical errors have been triggered by the hardware.
        /// The emergencyShutDownAction registered for the current state is invoked.
        /// </summary>
        /// <param name="error">The error triggering the emergency shut down in the platform</param>
        public void EmergencyShutDown(PlatformError error)
        {
            if (!_shutDownActions.TryGetValue(_stateMachine.CurrentState, out var shutDownActions))
                return;

            shutDownActions.Item2.Invoke(error);
        }
    }
}
