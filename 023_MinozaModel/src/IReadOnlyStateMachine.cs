using System;

namespace Minoza.Model
{
    /// <summary>
    /// Read-only view of the application state for observers that must not change it.
    /// </summary>
    public interface IReadOnlyStateMachine
    {
        /// <summary>
        /// Raised just before the state change is applied.
        /// </summary>
        event Action<State> StateChanging;

        /// <summary>
        /// Raised when a change has been applied.
        /// </summary>
        event StateChangeHandler StateChanged;

        /// <summary>
        /// The current state of the application.
        /// </summary>
        State CurrentState { get; }
    }
}
