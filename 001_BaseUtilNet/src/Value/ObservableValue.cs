/*
 * Wraps a value accessor and a read-only accessor and reports changes through PropertyChanged and
 * the ValueChanged, ReadOnlyChanged and UnitChanged events. Each event has its own lockable, all
 * built on the same notification lock. A write comes through the public setter (with the read-only
 * check) or the public SetValue (without it). Both end in the protected SetValue, which compares,
 * runs the diagnostic hooks around the accessor write, wraps failures in SetValueException, and
 * then notifies. Value-adjusted notices go through a lockable handler whose release forwards them
 * to ValueAdjusted subscribers. Disposal detaches and releases the handlers only once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value
{
    /// <summary>
    /// Value read and written through an accessor, with change events. Events are raised through
    /// the notification lock, so they wait while the lock is held and are delivered when it is
    /// released.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    public class ObservableValue<T> : IObservableValue<T>, IDisposable
    {
        /// <summary>
        /// These args are shared by every notice, since they carry only a property name.
        /// </summary>
        private static readonly PropertyChangedEventArgs ValuePropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(Value));
        private static readonly PropertyChangedEventArgs ReadOnlyPropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(IsReadOnly));
        private static readonly PropertyChangedEventArgs UnitPropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(Unit));

        private readonly IValueAccessor<T> _valueAccessor;
        private readonly IValueAccessor<bool> _readOnlyAccessor;
        /// <summary>
        /// The unit is kept in a field here, not behind an accessor.
        /// </summary>
        private UnitType _unit;

        private readonly PropertyChangedLockable _propertyChangedLockable;
        private readonly LockableEventHandler _valueChangedHandler;
        private readonly LockableEventHandler _readOnlyChangedHandler;
        private readonly LockableEventHandler _unitChangedHandler;
        private readonly LockableEventHandler<ValueAdjustedEventArgs<T>> _valueAdjustedHandler;
        /// <summary>
        /// Plain delegate for ValueAdjusted subscribers. It is reached only through
        /// OnValueAdjustedReleased, so subscribers are called when the lockable handler raises.
        /// </summary>
        private ValueAdjustedEventHandler<T> _valueAdjusted;
        /// <summary>
        /// Makes a second Dispose do nothing.
        /// </summary>
        private bool _isDisposed;

        #region Events

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedLockable.PropertyChanged += value;
            remove => _propertyChangedLockable.PropertyChanged -= value;
        }

        public event EventHandler ValueChanged
        {
            add => _valueChangedHandler.LockableEvent += value;
            remove => _valueChangedHandler.LockableEvent -= value;
        }

        public event EventHandler ReadOnlyChanged
        {
            add => _readOnlyChangedHandler.LockableEvent += value;
            remove => _readOnlyChangedHandler.LockableEvent -= value;
        }

        public event EventHandler UnitChanged
        {
            add => _unitChangedHandler.LockableEvent += value;
            remove => _unitChangedHandler.LockableEvent -= value;
        }

        /// <summary>
        /// Raised when a set value was changed (clipped, snapped, replaced) before being stored.
        /// Every adjustment is kept while the lock is held.
        /// </summary>
        public event ValueAdjustedEventHandler<T> ValueAdjusted
        {
            add => _valueAdjusted += value;
            remove => _valueAdjusted -= value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Writes through the public setter are refused while the value is read-only.
        /// </summary>
        public virtual T Value
        {
            get => _valueAccessor.Value;
            set
            {
                EnsureNotReadOnly();
                SetValue(value);
            }
        }

        public virtual bool IsReadOnly
        {
            get => _readOnlyAccessor.Value;
            set
            {
                // Setting the same flag raises nothing.
                if (_readOnlyAccessor.Value == value)
                    return;
                // The write goes to the read-only accessor, which may be delegated to another
                // owner.
                _readOnlyAccessor.Value = value;
                NotifyReadOnlyPropertyChanged();
            }
        }

        public UnitType Unit
        {
            get => _unit;
            set
            {
                // An equal unit raises nothing.
                if (_unit == value)
                    return;
                _unit = value;
                // PropertyChanged is raised before UnitChanged, the same order as for Value and
                // IsReadOnly.
                NotifyPropertyChanged(UnitPropertyChangedEventArgs);
                _unitChangedHandler.RaiseEvent();
            }
        }

        public DebugInformation DebugInformation { get; set; }

        /// <summary>
        /// The lock given at construction (null when none was given), shared with values that are
        /// built from this one.
        /// </summary>
        public INotificationLock NotificationLock { get; }

        /// <summary>
        /// Receives log text; nothing is logged while it is null.
        /// </summary>
        public Action<string> LogHandler { get; set; }

        /// <summary>
        /// Decides whether a new value differs from the current one. The default equality is used
        /// when it is null.
        /// </summary>
        public IEqualityComparer<T> ValueComparer { get; set; }

        #endregion

        public ObservableValue(IValueAccessor<T> valueAccessor, IValueAccessor<bool> readOnlyAccessor, UnitType unitType,
                               DebugInformation debugInformation, INotificationLock notificationLock = null)
        {
            _valueAccessor = valueAccessor ?? throw new ArgumentNullException(nameof(valueAccessor));
            _readOnlyAccessor = readOnlyAccessor ?? throw new ArgumentNullException(nameof(readOnlyAccessor));
            _unit = unitType;
            DebugInformation = debugInformation ?? throw new ArgumentNullException(nameof(debugInformation));
            NotificationLock = notificationLock;

            _propertyChangedLockable = new PropertyChangedLockable(this, notificationLock);
            _valueChangedHandler = new LockableEventHandler(this, notificationLock);
            _readOnlyChangedHandler = new LockableEventHandler(this, notificationLock);
            _unitChangedHandler = new LockableEventHandler(this, notificationLock);
            // Subscribed once here. OnValueAdjustedReleased forwards whatever this handler raises
            // to the ValueAdjusted subscribers.
            _valueAdjustedHandler = new LockableEventHandler<ValueAdjustedEventArgs<T>>(this, true, notificationLock);
            _valueAdjustedHandler.LockableEvent += OnValueAdjustedReleased;
        }

        #region Methods

        /// <summary>
        /// Sets the value without the read-only check.
        /// </summary>
        public virtual void SetValue(T value)
        {
            // The current value is read through the Value getter, which a derived class may
            // override, and used as the comparison base.
            SetValue(Value, value);
        }

        /// <summary>
        /// Stores newValue through the accessor and notifies the change. Nothing happens when
        /// newValue equals currentValue.
        /// </summary>
        protected void SetValue(T currentValue, T newValue)
        {
            // For example, with the default comparer, setting 3 over 3 returns here with no hook
            // call and no event.
            if (!IsValueChangeNeeded(currentValue, newValue))
                return;

            // PreHook runs before the write. PostHook runs only after a write that did not throw.
            DebugInformation.Hook?.PreHook(newValue, DebugInformation);
            try
            {
                _valueAccessor.Value = newValue;
            }
            catch (Exception exception) when (!(exception is SetValueException<T>))
            {
                throw new SetValueException<T>(exception, newValue, DebugInformation);
            }
            DebugInformation.Hook?.PostHook(newValue, DebugInformation);

            // Notices go out after the write, so handlers read the new value.
            NotifyValuePropertyChanged();
        }

        public bool HasSubscribers()
        {
            // True when any of the five events has a handler. A null list counts as no handlers.
            return new[] { nameof(PropertyChanged), nameof(ValueChanged), nameof(ReadOnlyChanged), nameof(UnitChanged), nameof(ValueAdjusted) }
                .Any(eventName => GetEventInvocationList(eventName)?.Any() == true);
        }

        public override string ToString() => $"{Value}";

        public virtual void NotifyValuePropertyChanged()
        {
            NotifyPropertyChanged(ValuePropertyChangedEventArgs);
            _valueChangedHandler.RaiseEvent();
        }

        public virtual void NotifyReadOnlyPropertyChanged()
        {
            NotifyPropertyChanged(ReadOnlyPropertyChangedEventArgs);
            _readOnlyChangedHandler.RaiseEvent();
        }

        protected void NotifyPropertyChanged(PropertyChangedEventArgs args)
        {
            _propertyChangedLockable.RaisePropertyChanged(args);
        }

        public void NotifyValueAdjusted(T requestedValue, T adjustedValue)
        {
            // Raised through the lockable, so while the lock is held the adjustment waits and
            // ValueAdjusted fires on release.
            _valueAdjustedHandler.RaiseEvent(new ValueAdjustedEventArgs<T>(requestedValue, adjustedValue));
        }

        protected bool IsValueChangeNeeded(T currentValue, T newValue)
        {
            // ValueComparer is read on every call, so changing it affects later writes.
            var comparer = ValueComparer ?? EqualityComparer<T>.Default;
            return !comparer.Equals(currentValue, newValue);
        }

        protected void EnsureNotReadOnly()
        {
            if (IsReadOnly)
                throw new InvalidOperationException($"The value \"{DebugInformation.FullName}\" is read-only.");
        }

        /// <summary>
        /// Puts a locally stored value back to default(T). A delegated value belongs to its owner
        /// and is left alone.
        /// </summary>
        protected void ResetLocalValueToDefault()
        {
            // Checked by accessor type: only a DelegatedValueAccessor is skipped, and any other
            // accessor is reset.
            if (_valueAccessor is DelegatedValueAccessor<T>)
                return;
            // Goes through the protected SetValue, so the reset skips the read-only check but
            // still compares and notifies.
            SetValue(_valueAccessor.Value, default(T));
        }

        internal virtual IEnumerable<Delegate> GetEventInvocationList(string eventName)
        {
            switch (eventName)
            {
                case nameof(PropertyChanged):
                    return _propertyChangedLockable.GetPropertyChangedInvocationList();
                case nameof(ValueChanged):
                    return _valueChangedHandler.GetLockableEventInvocationList();
                case nameof(ReadOnlyChanged):
                    return _readOnlyChangedHandler.GetLockableEventInvocationList();
                case nameof(UnitChanged):
                    return _unitChangedHandler.GetLockableEventInvocationList();
                case nameof(ValueAdjusted):
                    // ValueAdjusted has no lockable list, so the plain delegate's handlers are
                    // returned, or null when there are none.
                    return _valueAdjusted?.GetInvocationList();
                default:
                    // Unknown names give null rather than throwing; HasSubscribers treats that as
                    // no handlers.
                    return null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released, and _isDisposed stays false.
            if (_isDisposed || !disposing)
                return;
            _isDisposed = true;
            _valueAdjustedHandler.LockableEvent -= OnValueAdjustedReleased;
            _valueChangedHandler.Dispose();
            _readOnlyChangedHandler.Dispose();
            _unitChangedHandler.Dispose();
            _valueAdjustedHandler.Dispose();
            // Dropping the delegate removes every ValueAdjusted subscriber, so HasSubscribers no
            // longer counts them.
            _valueAdjusted = null;
        }

        private void OnValueAdjustedReleased(object sender, ValueAdjustedEventArgs<T> e)
        {
            // Re-raised with this value as the sender, whatever sender the handler passed.
            _valueAdjusted?.Invoke(this, e);
        }

        #endregion
    }
}
