// Stand-in for the maker's finite-state-machine library (namespace StateMachine): a builder that
// registers named states, entering/leaving rules and allowed transitions, and the machine it
// builds, which tracks its current state and runs the rules on each transition.
using System;
using System.Collections.Generic;
using StateMachine.EventArguments;

namespace StateMachine
{
    /// <summary>
    /// Runs when a state is entered.
    /// </summary>
    public delegate void EnteringHandler(EnteringEventArg arg);

    /// <summary>
    /// Runs when a state is left.
    /// </summary>
    public delegate void LeavingHandler(LeavingEventArg arg);

    /// <summary>
    /// Told when a transition failed and the machine went into its error state.
    /// </summary>
    public delegate void EnteringErrorStateHandler(EnteringErrorStateEventArg arg);

    public interface IStateMachine
    {
        /// <summary>
        /// The name of the current state; setting it makes the transition to that state.
        /// </summary>
        string CurrentState { get; set; }

        string ErrorStateName { get; }

        /// <summary>
        /// The exception that sent the machine into its error state, or null.
        /// </summary>
        Exception LastExceptionCatch { get; }

        event EnteringErrorStateHandler EnteringErrorStateHandler;

        /// <summary>
        /// Raised before a transition, with a <see cref="StateChangingEventArg"/>.
        /// </summary>
        event EventHandler StateChangingEvent;

        /// <summary>
        /// Raised after a transition has completed.
        /// </summary>
        event EventHandler StateChangedEvent;
    }

    public sealed class StateMachineBuilder : IDisposable
    {
        private readonly List<string> _states = new List<string>();
        private readonly Dictionary<string, List<EnteringHandler>> _enteringRules = new Dictionary<string, List<EnteringHandler>>();
        private readonly Dictionary<string, List<LeavingHandler>> _leavingRules = new Dictionary<string, List<LeavingHandler>>();
        private readonly HashSet<Tuple<string, string>> _transitions = new HashSet<Tuple<string, string>>();

        /// <summary>
        /// The states added so far, in the order they were added.
        /// </summary>
        public IEnumerable<string> CurrentStatesList => _states.AsReadOnly();

        public void AddState(string stateName)
        {
            if (_states.Contains(stateName))
            {
                throw new ArgumentException($"The state {stateName} already exists.", nameof(stateName));
            }
            _states.Add(stateName);
            _enteringRules[stateName] = new List<EnteringHandler>();
            _leavingRules[stateName] = new List<LeavingHandler>();
        }

        public void AddEnteringStateRule(string stateName, EnteringHandler handler)
        {
            GetRules(_enteringRules, stateName).Add(handler);
        }

        public void AddLeavingStateRule(string stateName, LeavingHandler handler)
        {
            GetRules(_leavingRules, stateName).Add(handler);
        }

        public void AddTransitionRule(string sourceStateName, string destinationStateName)
        {
            GetRules(_enteringRules, sourceStateName);
            GetRules(_enteringRules, destinationStateName);
            _transitions.Add(Tuple.Create(sourceStateName, destinationStateName));
        }

        /// <summary>
        /// Builds the machine, standing in <paramref name="initialStateName"/>; no rule runs for it.
        /// </summary>
        public IStateMachine BuildResults(string name, string initialStateName)
        {
            GetRules(_enteringRules, initialStateName);
            return new Machine(name, initialStateName, _enteringRules, _leavingRules, _transitions);
        }

        public void Dispose()
        {
        }

        private static List<T> GetRules<T>(Dictionary<string, List<T>> rules, string stateName)
        {
            if (!rules.TryGetValue(stateName, out List<T> list))
            {
                throw new ArgumentException($"The state {stateName} does not exist.", nameof(stateName));
            }
            return list;
        }

        private sealed class Machine : IStateMachine
        {
            private readonly string _name;
            private readonly Dictionary<string, List<EnteringHandler>> _enteringRules;
            private readonly Dictionary<string, List<LeavingHandler>> _leavingRules;
            private readonly HashSet<Tuple<string, string>> _transitions;
            private string _currentState;

            public Machine(string name, string initialStateName,
                Dictionary<string, List<EnteringHandler>> enteringRules,
                Dictionary<string, List<LeavingHandler>> leavingRules,
                HashSet<Tuple<string, string>> transitions)
            {
                _name = name;
                _currentState = initialStateName;
                _enteringRules = enteringRules;
                _leavingRules = leavingRules;
                _transitions = transitions;
            }

            public string ErrorStateName => "Error";

            public Exception LastExceptionCatch { get; private set; }

            public event EnteringErrorStateHandler EnteringErrorStateHandler;
            public event EventHandler StateChangingEvent;
            public event EventHandler StateChangedEvent;

            public string CurrentState
            {
                get { return _currentState; }
                set { GoTo(value); }
            }

            /// <summary>
            /// Leaves the current state, then enters the new one. A transition that was never
            /// added throws; an exception inside a rule sends the machine into its error state
            /// instead, where it stays.
            /// </summary>
            private void GoTo(string destination)
            {
                if (destination == _currentState)
                {
                    return;
                }
                if (_currentState == ErrorStateName)
                {
                    throw new InvalidOperationException($"{_name} is in its error state and cannot go to {destination}.");
                }
                if (!_transitions.Contains(Tuple.Create(_currentState, destination)))
                {
                    throw new InvalidOperationException($"{_name} has no transition from {_currentState} to {destination}.");
                }

                string source = _currentState;
                StateChangingEvent?.Invoke(this, new StateChangingEventArg(source, destination));
                try
                {
                    foreach (LeavingHandler rule in _leavingRules[source])
                    {
                        rule(new LeavingEventArg(source, destination));
                    }
                    _currentState = destination;
                    foreach (EnteringHandler rule in _enteringRules[destination])
                    {
                        rule(new EnteringEventArg(source, destination));
                    }
                }
                catch (Exception e)
                {
                    LastExceptionCatch = e;
                    _currentState = ErrorStateName;
                    EnteringErrorStateHandler?.Invoke(new EnteringErrorStateEventArg(source, destination, e,
                        $"{_name} failed to go from {source} to {destination}: {e.Message}"));
                    return;
                }
                StateChangedEvent?.Invoke(this, new StateChangingEventArg(source, destination));
            }
        }
    }
}

namespace StateMachine.EventArguments
{
    /// <summary>
    /// The two ends of a transition.
    /// </summary>
    public class StateChangingEventArg : EventArgs
    {
        public StateChangingEventArg(string sourceStateName, string destinationStateName)
        {
            SourceStateName = sourceStateName;
            DestinationStateName = destinationStateName;
        }

        public string SourceStateName { get; }
        public string DestinationStateName { get; }
    }

    public sealed class EnteringEventArg : StateChangingEventArg
    {
        public EnteringEventArg(string sourceStateName, string destinationStateName)
            : base(sourceStateName, destinationStateName)
        {
        }
    }

    public sealed class LeavingEventArg : StateChangingEventArg
    {
        public LeavingEventArg(string sourceStateName, string destinationStateName)
            : base(sourceStateName, destinationStateName)
        {
        }
    }

    public sealed class EnteringErrorStateEventArg : StateChangingEventArg
    {
        public EnteringErrorStateEventArg(string sourceStateName, string destinationStateName, Exception lastException, string formatedMessage)
            : base(sourceStateName, destinationStateName)
        {
            LastException = lastException;
            FormatedMessage = formatedMessage;
        }

        public Exception LastException { get; }
        public string FormatedMessage { get; }
    }
}
