namespace BaseUtil.Net.Value
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Builder;
    using Lock;
    using Unit;

    /// <summary>
    /// A bounded value.
    /// </summary>
    /// <typeparam name="T">The type of the underlying value.</typeparam>
    public class BoundedValue<T> : ObservableValue<T>, IBoundedValue<T>
        where T : IComparable
    {
        /// <summary>
        /// The event args are cached and shared across all instances, so no args object is
        /// allocated on each notification.
        /// </summary>
        private static readonly PropertyChangedEventArgs MinimumPropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(Minimum));
        private static readonly PropertyChangedEventArgs MaximumPropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(Maximum));
        private static readonly PropertyChangedEventArgs ResolutionPropertyChangedEventArgs = new PropertyChangedEventArgs(nameof(Resolution));

        #region Event handler

        /// <summary>
        /// These handlers store the subscribers of the bound and resolution events and raise them
        /// through the NotificationLock passed to the constructor.
        /// </summary>
        private LockableEventHandler _minimumLockableChangeHandler;
        private LockableEventHandler _maximumLockableChangeHandler;
        private LockableEventHandler _resolutionLockableChangeHandler;

        /// <summary>
        /// Occurs when the minimum of the bounded value has changed.
        /// </summary>
        public event EventHandler MinimumChanged
        {
            // The add and remove accessors forward to the lockable handler, which is created only
            // in Initialize. Subscribing before construction finishes would hit a null handler.
            add => this._minimumLockableChangeHandler.LockableEvent += value;
            remove => this._minimumLockableChangeHandler.LockableEvent -= value;
        }

        /// <summary>
        /// Occurs when the maximum of the bounded value has changed.
        /// </summary>
        public event EventHandler MaximumChanged
        {
            add => this._maximumLockableChangeHandler.LockableEvent += value;
            remove => this._maximumLockableChangeHandler.LockableEvent -= value;
        }

        /// <summary>
        /// Occurs when the resolution of the bounded value has changed.
        /// </summary>
        public event EventHandler ResolutionChanged
        {
            add => this._resolutionLockableChangeHandler.LockableEvent += value;
            remove => this._resolutionLockableChangeHandler.LockableEvent -= value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Writes through the public setter are refused while the value is read-only. SetValue goes
        /// straight to InternalSetValue and skips that check.
        /// </summary>
        public override T Value { get => base.Value; set { EnsureNotReadOnly(); InternalSetValue(value); } }

        /// <summary>
        /// Gets or sets the minimum value of the bounded double value.
        /// </summary>
        public T Minimum
        {
            get => this.BoundaryStrategy.Minimum;

            set
            {
                // The new minimum is snapped to the resolution before it is stored. The "adjusted"
                // flag from this call is overwritten below and is not used.
                var newMinimum = this.ResolutionStrategy.GetAdjustedValue(value, out bool adjusted);
                // While the scope is held, the boundary strategy is locked, so the bound and the
                // re-adjusted value change as one step.
                using (this.BoundaryStrategy.GetLockedScope())
                {
                    this.BoundaryStrategy.Minimum = newMinimum;

                    // The current value is re-checked against the bound just stored. If it is
                    // still valid and on the grid, nothing is written and no value notification is
                    // raised.
                    T newValue = this.Adjust(this.Value, out adjusted);
                    if (!adjusted)
                        return;

                    // InternalSetValue clamps and snaps again against the limits read at this
                    // point. That is the same state Adjust just used, so the result matches
                    // newValue.
                    this.InternalSetValue(newValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the bounded double value.
        /// </summary>
        public virtual T Maximum
        {
            get => this.BoundaryStrategy.Maximum;

            set
            {
                // This mirrors the Minimum setter: snap to the resolution, store the bound under
                // the lock, then pull the current value back inside if needed.
                T newMax = this.ResolutionStrategy.GetAdjustedValue(value, out bool adjusted);
                using (this.BoundaryStrategy.GetLockedScope())
                {
                    this.BoundaryStrategy.Maximum = newMax;

                    // If the new maximum lies below the current value, Adjust clamps the value
                    // down and the write below follows.
                    T newValue = this.Adjust(this.Value, out adjusted);
                    if (!adjusted)
                        return;

                    this.InternalSetValue(newValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the resolution of the bounded double value.
        /// </summary>
        public T Resolution
        {
            get => this.ResolutionStrategy.Value;

            set
            {
                // This early return avoids locking, re-snapping the bounds and raising events when
                // the resolution does not actually change.
                if (this.ResolutionStrategy.IsResolutionEquals(value))
                    return;

                // Both strategies are locked, resolution first and boundary second. SetValues
                // takes them in the same order, and keeping one consistent order matters if the
                // locks are ever held across threads.
                using (this.ResolutionStrategy.GetLockedScope())
                using (this.BoundaryStrategy.GetLockedScope())
                {
                    // The resolution must be stored before the bounds are re-snapped, because
                    // GetAdjustedValue reads the new step size.
                    this.ResolutionStrategy.Value = value;

                    // Both bounds are re-snapped to the new step and then applied together in
                    // SetBoundaries. Setting them one at a time could briefly leave the minimum
                    // above the maximum.
                    T newMin = this.ResolutionStrategy.GetAdjustedValue(this.Minimum, out bool adjusted);
                    T newMax = this.ResolutionStrategy.GetAdjustedValue(this.Maximum, out adjusted);
                    this.BoundaryStrategy.SetBoundaries(newMin, newMax);

                    // Only after the bounds have moved is the value itself brought onto the new
                    // grid and inside the new limits.
                    T newValue = this.Adjust(this.Value, out adjusted);
                    if (!adjusted)
                        return;

                    this.InternalSetValue(newValue);
                }
            }
        }

        /// <summary>
        /// Indicates if the actual resolution strategy is valid for value.
        /// </summary>
        public bool HasValidResolution => this.ResolutionStrategy.IsValueValid;

        /// <summary>
        /// Owns the lower and upper limits. It is assigned only in Initialize, and this instance
        /// subscribes to its change events there.
        /// </summary>
        internal Boundary<T> BoundaryStrategy { get; private set; }

        /// <summary>
        /// Owns the step size. It is assigned only in Initialize, and this instance subscribes to
        /// its Changed event there.
        /// </summary>
        internal Resolution<T> ResolutionStrategy { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessir, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   new UnlimitedResolution<T>(), 
                   new LocalValueAccessor<T>(minimum), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessir, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   new UnlimitedResolution<T>(), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

       /// <summary>
       /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
       /// </summary>
       /// <param name="minimum">The lower bound.</param>
       /// <param name="maximum">The upper bound.</param>
       /// <param name="value">The value.</param>
       /// <param name="resolutionValue">The resolution of the value. Modifications of the value are rounded to the next multiple of the resolution.</param>
       /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessir, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, T resolutionValue, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   ResolutionFactory<T>.CreateAutomatic(resolutionValue), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessir, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new UnlimitedResolution<T>(),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class. 
        /// </summary>
        /// <param name="minimum">Getter of the lower bound.</param>
        /// <param name="maximum">Getter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="readonlyGetter">Get the read-only property of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="callerName">Name of the caller.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, 
                            Func<T> resolutionGetter, Func<bool> readonlyGetter, 
                            UnitType unitType, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new FixedResolutionDelegated<T>(resolutionGetter),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new DelegatedValueAccessor<bool>(readonlyGetter, null), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, UnitType unitType, INotificationLock notificationLock, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum),
                   new UnlimitedResolution<T>(),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new LocalValueAccessor<bool>(false), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class. 
        /// </summary>
        /// <param name="minimum">Getter of the lower bound.</param>
        /// <param name="maximum">Getter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">Name of the caller.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, 
                            Func<T> resolutionGetter,
                            UnitType unitType, INotificationLock notificationLock, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new FixedResolutionDelegated<T>(resolutionGetter),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new LocalValueAccessor<bool>(false), 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName),
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class. 
        /// </summary>
        /// <param name="minimum">Getter of the lower bound.</param>
        /// <param name="maximum">Getter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="readonlyGetter">Get the read-only property of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">Name of the caller.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, 
                            Func<T> resolutionGetter, Func<bool> readonlyGetter, 
                            UnitType unitType, INotificationLock notificationLock,
                            [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new FixedResolutionDelegated<T>(resolutionGetter),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new DelegatedValueAccessor<bool>(readonlyGetter, null), 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class. 
        /// </summary>
        /// <param name="minimumGetter">Getter of the lower bound.</param>
        /// <param name="minimumSetter">Setter of the lower bound.</param>
        /// <param name="maximumGetter">Getter of the upper bound.</param>
        /// <param name="maximumSetter">Setter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="resolutionSetter">Setter of the value resolution.</param>
        /// <param name="readonlyGetter">Get the read-only property of the value.</param>
        /// <param name="readonlySetter">Set the read-only property of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="callerName">Name of the caller.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimumGetter, Action<T> minimumSetter,
                            Func<T> maximumGetter, Action<T> maximumSetter,
                            Func<T> value, Action<T> valueSetter,
                            Func<T> resolutionGetter, Action<T> resolutionSetter,
                            Func<bool> readonlyGetter, Action<bool> readonlySetter,
                            UnitType unitType, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimumGetter, minimumSetter, maximumGetter, maximumSetter), 
                   new FixedResolutionDelegated<T>(resolutionGetter, resolutionSetter), 
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new DelegatedValueAccessor<bool>(readonlyGetter, readonlySetter), 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class. 
        /// </summary>
        /// <param name="minimumGetter">Getter of the lower bound.</param>
        /// <param name="minimumSetter">Setter of the lower bound.</param>
        /// <param name="maximumGetter">Getter of the upper bound.</param>
        /// <param name="maximumSetter">Setter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="resolutionSetter">Setter of the value resolution.</param>
        /// <param name="readonlyGetter">Get the read-only property of the value.</param>
        /// <param name="readonlySetter">Set the read-only property of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">Name of the caller.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimumGetter, Action<T> minimumSetter,
                            Func<T> maximumGetter, Action<T> maximumSetter,
                            Func<T> value, Action<T> valueSetter,
                            Func<T> resolutionGetter, Action<T> resolutionSetter,
                            Func<bool> readonlyGetter, Action<bool> readonlySetter,
                            UnitType unitType, INotificationLock notificationLock,
                            [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimumGetter, minimumSetter, maximumGetter, maximumSetter), 
                   new FixedResolutionDelegated<T>(resolutionGetter, resolutionSetter),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new DelegatedValueAccessor<bool>(readonlyGetter, readonlySetter), 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">Getter of the lower bound.</param>
        /// <param name="maximum">Getter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="unitType">Unit type of the value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new UnlimitedResolution<T>(),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new LocalValueAccessor<bool>(false), 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">Getter of the lower bound.</param>
        /// <param name="maximum">Getter of the upper bound.</param>
        /// <param name="value">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="resolutionGetter">Getter of the value resolution.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Func<T> minimum, Func<T> maximum, Func<T> value, Action<T> valueSetter, Func<T> resolutionGetter, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimum, maximum), 
                   new FixedResolutionDelegated<T>(resolutionGetter),
                   new DelegatedValueAccessor<T>(value, valueSetter), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="isReadOnly">Indicates if the value is read-only.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, bool isReadOnly, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   new UnlimitedResolution<T>(), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(isReadOnly),
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="resolutionValue">The resolution of the value. Modifications of the value are rounded to the next multiple of the resolution.</param>
        /// <param name="isReadOnly">Indicates if the value is read-only.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, T resolutionValue, bool isReadOnly, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   ResolutionFactory<T>.CreateAutomatic(resolutionValue), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(isReadOnly), 
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="resolutionValue">The resolution of the value. Modifications of the value are rounded to the next multiple of the resolution.</param>
        /// <param name="isReadOnly">Indicates if the value is read-only.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, T resolutionValue, bool isReadOnly, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   ResolutionFactory<T>.CreateAutomatic(resolutionValue), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(isReadOnly), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="resolutionValue">The resolution of the value. Modifications of the value are rounded to the next multiple of the resolution.</param>
        /// <param name="isReadOnly">Indicates if the value is read-only.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, T resolutionValue, bool isReadOnly, UnitType unitType, INotificationLock notificationLock, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum),
                   ResolutionFactory<T>.CreateAutomatic(resolutionValue),
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(isReadOnly), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   new UnlimitedResolution<T>(), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimum">The lower bound.</param>
        /// <param name="maximum">The upper bound.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(T minimum, T maximum, T value, UnitType unitType, INotificationLock notificationLock, [CallerMemberName] string callerName = null)
            : this(BoundaryFactory<T>.CreateAutomatic(minimum, maximum), 
                   new UnlimitedResolution<T>(), 
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="minimumAccessor">The accessor for the lower bound.</param>
        /// <param name="maximumAccessor">The accessor for the upper bound.</param>
        /// <param name="valueAccessor">The accessor for the value.</param>
        /// <param name="resolutionAccessor">The accessor for the resolution of the value.</param>
        /// <param name="readOnlyAccessor">The accessor for a value that indicates whether the given value is read only or not.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(IValueAccessor<T> minimumAccessor, IValueAccessor<T> maximumAccessor, IValueAccessor<T> valueAccessor, IValueAccessor<T> resolutionAccessor, IValueAccessor<bool> readOnlyAccessor, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(new FullBoundaryDelegated<T>(minimumAccessor, maximumAccessor), 
                   new FixedResolutionDelegated<T>(resolutionAccessor), 
                   valueAccessor, 
                   readOnlyAccessor, 
                   unitType,
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries of the value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, [CallerMemberName] string callerName = null)
            : this(boundaries,
                   new UnlimitedResolution<T>(),
                   new LocalValueAccessor<T>(default(T)), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, T value, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(boundaries,
                   new UnlimitedResolution<T>(),
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="resolution">The resolution constraint.</param>
        /// <param name="value">The value.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, Resolution<T> resolution, T value, UnitType unitType, [CallerMemberName] string callerName = null)
            : this(boundaries,
                   resolution,
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="resolution">The resolution constraint.</param>
        /// <param name="valueGetter">Getter of the value.</param>
        /// <param name="valueSetter">Setter of the value.</param>
        /// <param name="readonlyGetter">Get the read-only property of the value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, Resolution<T> resolution,
                            Func<T> valueGetter, Action<T> valueSetter, Func<bool> readonlyGetter, 
                            [CallerMemberName] string callerName = null)
            : this(boundaries,
                   resolution,
                   new DelegatedValueAccessor<T>(valueGetter, valueSetter), 
                   new DelegatedValueAccessor<bool>(readonlyGetter, null), 
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="resolution">The resolution constraint.</param>
        /// <param name="value">The value.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, Resolution<T> resolution, T value, [CallerMemberName] string callerName = null)
            : this(boundaries,
                   resolution,
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(false), 
                   UnitType.None, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="resolution">The resolution constraint.</param>
        /// <param name="value">The value.</param>
        /// <param name="isReadOnly">Indicates if the value is read-only.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        /// <param name="callerName">The caller member name.</param>
        [Obsolete("Should use ctor with full arguments (boundaries, resolution, valueAccessor, readOnlyAccessor, unitType, debugInformation, notificationLock) or a BoundedValueBuilder.")]
        public BoundedValue(Boundary<T> boundaries, Resolution<T> resolution, T value, bool isReadOnly, UnitType unitType, INotificationLock notificationLock, [CallerMemberName] string callerName = null)
            : this(boundaries, 
                   resolution,
                   new LocalValueAccessor<T>(value), 
                   new LocalValueAccessor<bool>(isReadOnly), unitType, 
                   new DebugInformation(ValueIDGeneratorSingleton.Instance.GetNext(), callerName), 
                   notificationLock)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundedValue{T}"/> class.
        /// </summary>
        /// <param name="boundaries">The boundaries.</param>
        /// <param name="resolution">The resolution constraint.</param>
        /// <param name="valueAccessor">The accessor for the value.</param>
        /// <param name="isReadOnlyAccessor">The accessor for a value that indicates whether the given value is read only or not.</param>
        /// <param name="unitType">The unit in which the value is represented.</param>
        /// <param name="debugInformation">The debug information.</param>
        /// <param name="notificationLock">The exposed value lock.</param>
        public BoundedValue(Boundary<T> boundaries, Resolution<T> resolution, IValueAccessor<T> valueAccessor, IValueAccessor<bool> isReadOnlyAccessor, UnitType unitType,
                            DebugInformation debugInformation, INotificationLock notificationLock = null)
            : base(valueAccessor, isReadOnlyAccessor, unitType, debugInformation, notificationLock)
        {
            // The starting value comes from the accessor, not from a constructor argument, so
            // delegated getters are read once here. Initialize then clamps and snaps it.
            this.Initialize(boundaries, resolution, valueAccessor.Value);
        }

        #endregion

        /// <summary>
        /// Obtains text form of the value.
        /// </summary>
        public override string ToString() => string.Format(@"{0}", this.Value);

        /// <summary>
        /// Determines whether a proposed value is inside the value's bounds.
        /// </summary>
        /// <param name="value">The proposed value.</param>
        public bool IsValueOutOfBound(T value) => !this.BoundaryStrategy.IsValueValid(value);

        /// <summary>
        /// Sets the minimum, maximum and value.
        /// </summary>
        /// <param name="minimum">New minimum.</param>
        /// <param name="maximum">New maximum.</param>
        /// <param name="value">New value.</param>
        public void SetValues(T minimum, T maximum, T value)
        {
            // Both strategies are locked in the same order as the Resolution setter, so the bounds
            // and the value are replaced in one step.
            using (this.ResolutionStrategy.GetLockedScope())
            using (this.BoundaryStrategy.GetLockedScope())
            {
                // The "adjusted" out flag is reused and discarded on each call in this block. Only
                // the resulting values matter.
                T newMin = this.ResolutionStrategy.GetAdjustedValue(minimum, out bool adjusted);
                T newMax = this.ResolutionStrategy.GetAdjustedValue(maximum, out adjusted);
                // Both bounds are set in a single call, so a range that moves past the old one,
                // such as 0 to 10 becoming 20 to 30, never passes through a state where the
                // minimum is above the maximum.
                this.BoundaryStrategy.SetBoundaries(newMin, newMax);

                // The value is snapped before it is clamped, which is the opposite order from
                // Adjust. The clamp comes last, so it is what keeps the result within the bounds
                // that were just set.
                T newValue = this.ResolutionStrategy.GetAdjustedValue(value, out adjusted);
                T adjustedValue = this.BoundaryStrategy.GetAdjustedValue(newValue, out adjusted, out adjusted);
                // This goes through the public SetValue and therefore through InternalSetValue. It
                // is skipped when IsValueChangeNeeded reports no change.
                this.SetValue(adjustedValue);
            }
        }

        /// <summary>
        /// Sets the same value as current and minimum and maximum.
        /// </summary>
        /// <param name="value">New value.</param>
        public void SetValues(T value)
        {
            // The minimum is set first and then the maximum, each through its own setter. Each
            // step re-adjusts the current value, so up to two value writes and notifications can
            // occur.
            this.Minimum = value;
            // After the minimum step, the value is already at least the given value. This step
            // clamps it down, which leaves the value equal to both bounds after snapping.
            this.Maximum = value;
        }

        /// <summary>
        /// Sets the minimum, maximum, resolution and value.
        /// </summary>
        /// <param name="minimum">The new minimum.</param>
        /// <param name="maximum">The new maximum.</param>
        /// <param name="resolution">The new resolution.</param>
        /// <param name="value">The new value.</param>
        public void SetValues(T minimum, T maximum, T resolution, T value)
        {
            // Same as the three-argument SetValues, except that the resolution is replaced first,
            // inside the same locked scope.
            using (this.ResolutionStrategy.GetLockedScope())
            using (this.BoundaryStrategy.GetLockedScope())
            {
                // This stores the resolution unconditionally. Unlike the Resolution setter, it
                // does not check for equality first.
                this.ResolutionStrategy.Value = resolution;
                T newMin = this.ResolutionStrategy.GetAdjustedValue(minimum, out bool adjusted);
                T newMax = this.ResolutionStrategy.GetAdjustedValue(maximum, out adjusted);
                this.BoundaryStrategy.SetBoundaries(newMin, newMax);

                T newValue = this.ResolutionStrategy.GetAdjustedValue(value, out adjusted);
                // The two out flags are the same variable. Neither is read afterwards.
                T adjustedValue = this.BoundaryStrategy.GetAdjustedValue(newValue, out adjusted, out adjusted);
                this.SetValue(adjustedValue);
            }
        }

        /// <summary>
        /// Forces the adjustment of the current value to the new constraints.
        /// </summary>
        public void ForceAdjust()
        {
            // The current value is passed as both the proposed value and the previous value. The
            // value is then re-clamped and re-snapped even when nothing has changed, and a
            // value-adjusted notification is raised if the constraints moved it.
            T currentValue = this.Value;
            InternalAdjustValue(currentValue, currentValue, this.BoundaryStrategy.GetLimitsValueCopy(), this.ResolutionStrategy.Value);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The new value.</param>
        public override void SetValue(T value) => this.InternalSetValue(value);

        /// <summary>
        /// Dispose method.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers and subscriptions exist only for managed disposal. The strategies can
            // outlive this instance, so the handlers are detached to stop them keeping it
            // reachable.
            if (disposing)
            {
                // The three handlers are created in Initialize, so this code assumes the
                // constructor finished.
                _minimumLockableChangeHandler.Dispose();
                _maximumLockableChangeHandler.Dispose();
                _resolutionLockableChangeHandler.Dispose();
                this.BoundaryStrategy.MinimumChanged -= OnMinimumBoundChanged;
                this.BoundaryStrategy.MaximumChanged -= OnMaximumBoundaryChanged;
                this.ResolutionStrategy.Changed -= OnResolutionChanged;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize runs from the main constructor after the base has set up NotificationLock,
        /// which the three handlers below depend on.
        /// </summary>
        private void Initialize(Boundary<T> boundaries, Resolution<T> resolution, T value)
        {
            if (boundaries == null) throw new ArgumentNullException(nameof(boundaries));
            if (resolution == null) throw new ArgumentNullException(nameof(resolution));

            // The limits are copied once, so validation and the first adjustment both use the same
            // snapshot.
            var boundary = boundaries.GetLimitsValueCopy();
            var bounds = new List<T>(boundary);
            T newResolution = resolution.Value;
            // The resolution is validated against the bounds before any state is assigned, so an
            // invalid combination throws and leaves nothing half set up.
            resolution.ValidateValues(bounds, newResolution);

            // The handlers are created before the first adjustment and the strategies are assigned
            // before it too, because InternalAdjustValue reads both strategies through Adjust.
            this._minimumLockableChangeHandler = new LockableEventHandler(this, this.NotificationLock);
            this._maximumLockableChangeHandler = new LockableEventHandler(this, this.NotificationLock);
            this._resolutionLockableChangeHandler = new LockableEventHandler(this, this.NotificationLock);
            this.BoundaryStrategy = boundaries;
            this.ResolutionStrategy = resolution;
            // The initial value is passed as both the new value and the current value. Any
            // adjustment is then reported through NotifyValueAdjusted.
            this.InternalAdjustValue(value, value, boundary, newResolution);

            // Subscriptions come last, so bound or resolution events raised during setup do not
            // reach this instance.
            this.BoundaryStrategy.MinimumChanged += OnMinimumBoundChanged;
            this.BoundaryStrategy.MaximumChanged += OnMaximumBoundaryChanged;
            this.ResolutionStrategy.Changed += OnResolutionChanged;
        }

        /// <summary>
        /// All value writes go through here: the Value setter, SetValue, and the bound and
        /// resolution setters.
        /// </summary>
        private void InternalSetValue(T value)
        {
            T currentValue = this.Value;
            // This short-circuits when the base reports that no change is needed, so repeated
            // writes of the same value do not notify.
            if (!this.IsValueChangeNeeded(currentValue, value))
                return;

            // A fresh copy of the limits is taken for each write, so later changes to the bounds
            // do not affect this adjustment.
            InternalAdjustValue(value, currentValue, this.BoundaryStrategy.GetLimitsValueCopy(), this.ResolutionStrategy.Value);
        }

        /// <summary>
        /// The value is stored first and then the adjustment is reported. Listeners to the adjusted
        /// notification therefore already see the stored value.
        /// </summary>
        private void InternalAdjustValue(T value, T currentValue, Boundary<T>.BoundaryValues boundary, T resolution)
        {
            // The caller's limits and resolution are used instead of the live ones, so one
            // snapshot governs the whole write.
            T newValue = this.Adjust(value, boundary, resolution, out bool adjusted);
            this.SetValue(currentValue, newValue);
            if (adjusted)
            {
                // The notification carries both the requested value and the value that was stored,
                // and is raised only when clamping or snapping changed the input.
                this.NotifyValueAdjusted(value, newValue);
            }
        }

        /// <summary>
        /// A strategy event becomes two notifications: a PropertyChanged for binding, then the
        /// lockable event. The NotificationLock may hold back the lockable event.
        /// </summary>
        private void OnResolutionChanged(object sender, EventArgs e)
        {
            this.NotifyResolutionPropertyChanged();
            _resolutionLockableChangeHandler.RaiseEvent();
        }

        /// <summary>
        /// The handler name differs from OnMinimumBoundChanged. Dispose must unsubscribe with these
        /// exact method names.
        /// </summary>
        private void OnMaximumBoundaryChanged(object sender, EventArgs e)
        {
            this.NotifyMaximumPropertyChanged();
            _maximumLockableChangeHandler.RaiseEvent();
        }

        /// <summary>
        /// Order: first the PropertyChanged for Minimum, then MinimumChanged for direct
        /// subscribers.
        /// </summary>
        private void OnMinimumBoundChanged(object sender, EventArgs e)
        {
            this.NotifyMinimumPropertyChanged();
            _minimumLockableChangeHandler.RaiseEvent();
        }

        /// <summary>
        /// Notifies that the resolution property has changed.
        /// </summary>
        public virtual void NotifyResolutionPropertyChanged() => this.NotifyPropertyChanged(ResolutionPropertyChangedEventArgs);

        /// <summary>
        /// Notifies that the minimum property has changed.
        /// </summary>
        public virtual void NotifyMinimumPropertyChanged() => this.NotifyPropertyChanged(MinimumPropertyChangedEventArgs);

        /// <summary>
        /// Notifies that the maximum property has changed.
        /// </summary>
        public virtual void NotifyMaximumPropertyChanged() => this.NotifyPropertyChanged(MaximumPropertyChangedEventArgs);

        /// <summary>
        /// Convenience overload that takes the live limits and resolution, so callers that have
        /// just changed a bound see the new bound here.
        /// </summary>
        private T Adjust(T value, out bool adjusted) => this.Adjust(value, this.BoundaryStrategy.GetLimitsValueCopy(), this.ResolutionStrategy.Value, out adjusted);

        /// <summary>
        /// The value is clamped to the bounds first and then snapped to the resolution, and that
        /// order matters. Snapping happens last, so the result lies on the resolution grid. That
        /// stays inside the bounds only because the setters snap Minimum and Maximum to the same
        /// grid. For example, with bounds 0.0 to 1.0 and resolution 0.3, an input of 1.2 is clamped
        /// to 1.0 and then snapped by the resolution strategy to a multiple of 0.3.
        /// </summary>
        private T Adjust(T value, Boundary<T>.BoundaryValues boundary, T resolution, out bool adjusted)
        {
            var adjustedValue = this.BoundaryStrategy.GetAdjustedValue(value, boundary, out bool wasValueInvalid, out bool wasUpdateRequired);
            adjustedValue = this.ResolutionStrategy.GetAdjustedValue(adjustedValue, resolution, out bool isResolutionEffective);

            // Non-short-circuit OR is used so that all three out flags are already assigned. Any
            // one of them being true marks the result as adjusted, which later drives
            // NotifyValueAdjusted.
            adjusted = wasValueInvalid | wasUpdateRequired | isResolutionEffective;
            return adjustedValue;
        }

        /// <summary>
        /// The three bound events are held by the lockable handlers, not by ordinary delegate
        /// fields, so their invocation lists are looked up by event name here. Any other name goes
        /// to the base.
        /// </summary>
        internal override IEnumerable<Delegate> GetEventInvocationList(string eventName)
        {
            switch (eventName)
            {
                case nameof(MaximumChanged):
                    return _maximumLockableChangeHandler.GetLockableEventInvocationList();
                case nameof(MinimumChanged):
                    return _minimumLockableChangeHandler.GetLockableEventInvocationList();
                case nameof(ResolutionChanged):
                    return _resolutionLockableChangeHandler.GetLockableEventInvocationList();
                default:
                    return base.GetEventInvocationList(eventName);
            }
        }
    }
}
