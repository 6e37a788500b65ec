namespace Minoza.DataComponent.ProcessConfiguration.Shared
{
    using System;
    using System.Threading;

    /// <summary>
    /// Bridge between communication entity and monitoring.
    /// </summary>
    /// <typeparam name="TValue">Type of value.</typeparam>
    public class SharedProperty<TValue> : ISharedProperty<TValue>, ILockable where TValue : struct
    {
        private TValue _value;
        private readonly object _lock;
        private Action<TValue> _valueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedProperty{TValue}"/>
        /// class.
        /// </summary>
        public SharedProperty()
        {
            _lock = new object();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedProperty{TValue}"/>
        /// class.
        /// </summary>
        /// <param name="defaultValue">Value.</param>
        public SharedProperty(TValue defaultValue)
            : this()
        {
            // Listeners cannot be attached yet, so this first set raises no event.
            Value = defaultValue;
        }

        #region Methods

        /// <summary>
        /// Gets or sets value.
        /// </summary>
        public TValue Value
        {
            get
            {
                lock (_lock)
                {
                    return _value;
                }
            }

            set
            {
                lock (_lock)
                {
                    _value = value;
                    // ValueChanged fires on every set, even with an equal value, and runs inside
                    // the lock.
                    _valueChanged?.Invoke(value);
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Value"/> changes.
        /// </summary>
        public event Action<TValue> ValueChanged
        {
            add
            {
                lock (_lock)
                {
                    _valueChanged += value;
                }
            }

            remove
            {
                lock (_lock)
                {
                    if (_valueChanged != null)
                    {
                        _valueChanged -= value;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the lock is entered or not.
        /// </summary>
        public bool IsLocked
        {
            get { return Monitor.IsEntered(_lock); }
        }

        /// <summary>
        /// Enter the lock.
        /// </summary>
        public void Lock()
        {
            // Lock and Unlock must come from the same thread; Value stays reachable to this thread
            // while it holds the lock.
            Monitor.Enter(_lock);
        }

        /// <summary>
        /// Exit the lock.
        /// </summary>
        public void Unlock()
        {
            Monitor.Exit(_lock);
        }
        #endregion
    }
}
