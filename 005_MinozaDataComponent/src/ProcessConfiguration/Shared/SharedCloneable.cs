namespace Minoza.DataComponent.ProcessConfiguration.Shared
{
    using System;
    using System.Threading;

    /// <summary>
    /// Bridge between communication entity and monitoring.
    /// </summary>
    /// <typeparam name="TValue">Type of value.</typeparam>
    public sealed class SharedCloneable<TValue> : ISharedProperty<TValue>, ILockable where TValue : ICloneable<TValue>
    {
        /// <summary>
        /// _value stays default until set; with a reference type, reading Value before any set
        /// throws when Clone is called on null.
        /// </summary>
        private TValue _value;
        private readonly object _lock;
        private Action<TValue> _valueChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedCloneable{TValue}" />
        /// class.
        /// </summary>
        public SharedCloneable()
        {
            _lock = new object();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedCloneable{TValue}" />
        /// class.
        /// </summary>
        /// <param name="v">Value.</param>
        public SharedCloneable(TValue v)
            : this()
        {
            // The argument is cloned, so later changes to it are not seen here.
            Value = v.Clone();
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
                    // Each read returns a fresh clone, so callers cannot change the stored value
                    // through it.
                    return _value.Clone();
                }
            }

            set
            {
                lock (_lock)
                {
                    // The stored copy is a clone, but listeners receive the caller's own instance.
                    _value = value.Clone();
                    // Listeners run inside the lock and are raised on every set, even when the
                    // value is unchanged.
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
            // Monitor.IsEntered is true only for the calling thread, not for a lock held
            // elsewhere.
            get { return Monitor.IsEntered(_lock); }
        }

        /// <summary>
        /// Enter the lock.
        /// </summary>
        public void Lock()
        {
            // Lock and Unlock must be paired on the same thread; Monitor.Exit throws if this
            // thread does not hold the lock.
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
