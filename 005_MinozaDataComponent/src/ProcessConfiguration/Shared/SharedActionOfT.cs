namespace Minoza.DataComponent.ProcessConfiguration.Shared
{
    using System;

    /// <summary>
    /// A Shared Action.
    /// </summary>
    /// <typeparam name="TValue">Generic parameter</typeparam>
    public class SharedAction<TValue>
    {
        private Action<TValue> _action;
        private readonly object _lock;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedAction{TValue}"/> class.
        /// </summary>
        public SharedAction()
        {
            _lock = new object();
        }

        /// <summary>
        /// Action invoked.
        /// </summary>
        public event Action<TValue> Action
        {
            add
            {
                // Subscriptions and Invoke share one lock, so nobody can subscribe or unsubscribe
                // while handlers run.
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
        /// Invokes the action.
        /// </summary>
        /// <param name="value">The param of the action</param>
        public void Invoke(TValue value)
        {
            // Handlers run while the lock is held; a handler that blocks on another thread which
            // is subscribing here will deadlock.
            lock (_lock)
            {
                _action?.Invoke(value);
            }
        }
    }

    /// <summary>
    /// A Shared Action.
    /// </summary>
    /// <typeparam name="TValue1">Generic parameter 1</typeparam>
    /// <typeparam name="TValue2">Generic parameter 2</typeparam>
    public class SharedAction<TValue1, TValue2>
    {
        private Action<TValue1, TValue2> _action;
        private readonly object _lock;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedAction{TValue1, TValue2}"/> class.
        /// </summary>
        public SharedAction()
        {
            _lock = new object();
        }

        /// <summary>
        /// Action invoked.
        /// </summary>
        public event Action<TValue1, TValue2> Action
        {
            add
            {
                // Same locking rules as the one-argument version.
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
        /// Invokes the action.
        /// </summary>
        /// <param name="value1">The params 1 of the action</param>
        /// <param name="value2">The params 2 of the action</param>
        public void Invoke(TValue1 value1, TValue2 value2)
        {
            lock (_lock)
            {
                // Handlers run inside the lock, so subscriptions made during a call apply only to
                // the next one.
                _action?.Invoke(value1, value2);
            }
        }
    }
}
