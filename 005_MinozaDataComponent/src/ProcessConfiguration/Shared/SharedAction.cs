namespace Minoza.DataComponent.ProcessConfiguration.Shared
{
    using System;

    /// <summary>
    /// Represents a shared action.
    /// </summary>
    public class SharedAction
    {
        private Action _action;
        /// <summary>
        /// This flag only ever goes from false to true.
        /// </summary>
        private bool _invokedSinceCreation;
        private readonly object _lock;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedAction"/> class.
        /// </summary>
        public SharedAction()
        {
            _lock = new object();
        }

        /// <summary>
        /// Action.
        /// </summary>
        public event Action Action
        {
            add
            {
                lock (_lock)
                {
                    _action += value;
                }
            }

            remove
            {
                lock (_lock)
                {
                    if (_action != null)
                    {
                        _action -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the action has been invoked since the creation of
        /// this object.
        /// </summary>
        public bool InvokedSinceCreation
        {
            get
            {
                lock (_lock)
                {
                    return _invokedSinceCreation;
                }
            }

            private set
            {
                lock (_lock)
                {
                    _invokedSinceCreation = value;
                }
            }
        }

        /// <summary>
        /// Invokes the action.
        /// </summary>
        public void Invoke()
        {
            // The flag is set even when there are no subscribers or a handler throws before it; a
            // throwing handler leaves it unset.
            lock (_lock)
            {
                _action?.Invoke();
                // The lock is re-entrant, so taking it again in the setter does not deadlock.
                InvokedSinceCreation = true;
            }
        }
    }
}
