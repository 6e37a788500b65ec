/*
 * Presents an IBoundedValue<T> in a display unit and steps it with an IIncrementer<T>. Value,
 * Minimum and Maximum are read through Convert and written through ConvertBack. When no converter
 * is given, a NullUnitConverter set to the bounded value's own unit is attached. Three sources are
 * subscribed: the bounded value's PropertyChanged, the converter's Changed, and an optional unit
 * source's ValueChanged. Each handler maps its change to property notices, and CheckUnitChanged
 * compares against _lastUnit so that NumericPropertyUnitChanged fires only on a real change of
 * unit. The Swap methods validate convertibility before rebinding and then announce every
 * property. _disposeIncrementer records whether the incrementer is owned and must be disposed on
 * replacement or dispose, or only borrowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Presents a bounded value in a display unit: Value, Minimum and Maximum are converted from
    /// the bounded value's unit by the unit converter, and writes are converted back. The value is
    /// stepped by the increment chosen in IncrementsChoice.
    /// </summary>
    public class NumericProperty<T> : PresenterProperty, INumericProperty<T> where T : IComparable
    {
        /// <summary>
        /// Null until Initialize or a Swap binds a bounded value, or after a Swap with null; Value,
        /// Minimum and Maximum then read default(T).
        /// </summary>
        private IBoundedValue<T> _boundedValue;
        private IUnitConverter<T> _unitConverter;
        /// <summary>
        /// Optional; when present, OnUnitTypeSourceChanged copies its value into the converter's
        /// TargetUnit.
        /// </summary>
        private IObservableValue<UnitType> _unitTypeSource;
        private IIncrementer<T> _incrementer;
        /// <summary>
        /// True only when the current incrementer is owned here; ReleaseIncrementer disposes it
        /// only in that case.
        /// </summary>
        private bool _disposeIncrementer;
        /// <summary>
        /// Stored and announced only; nothing in this class rounds by it.
        /// </summary>
        private int _decimalDigits;
        /// <summary>
        /// The unit that CheckUnitChanged compares against. It is reset by AttachUnitConverter, so
        /// attaching a converter never raises NumericPropertyUnitChanged by itself.
        /// </summary>
        private UnitType _lastUnit;

        /// <summary>
        /// Raised when the display unit has changed.
        /// </summary>
        public event EventHandler NumericPropertyUnitChanged;

        #region Constructors

        public NumericProperty(INotificationLock notificationLock = null, [CallerMemberName] string callerName = null)
            : base(notificationLock, callerName)
        {
            // Every other constructor chains to this one, so each instance gets its Logger here.
            Logger = new Logger();
        }

        /// <summary>
        /// Presents boundedValue in the converter's target unit, stepped by the given increments
        /// (the first one is selected).
        /// </summary>
        public NumericProperty(IBoundedValue<T> boundedValue, IUnitConverter<T> unitConverter, IReadOnlyList<T> increments,
            INotificationLock notificationLock = null, [CallerMemberName] string callerName = null)
            : this(notificationLock, callerName)
        {
            if (unitConverter == null) throw new ArgumentNullException(nameof(unitConverter));
            // The converter's own TargetUnit is passed as the unit, so the unit is left as it is;
            // the call only validates against boundedValue and attaches. A null boundedValue
            // throws ArgumentNullException here, inside the validation.
            InitializeUnitInternal(unitConverter.TargetUnit, unitConverter, boundedValue);
            // The converter is already attached at this point, so Initialize does not add a
            // NullUnitConverter.
            Initialize(boundedValue, increments);
        }

        /// <summary>
        /// Presents the same bounded value, converter and increments as other. The increments stay
        /// owned by other.
        /// </summary>
        protected NumericProperty(NumericProperty<T> other)
            : this(other.NotificationLock, other.DebugInformation?.OwnerName)
        {
            DebugInformation = other.DebugInformation;
            Color = other.Color;
            _decimalDigits = other.DecimalDigits;
            // This instance is new and holds nothing yet, so attaching without a detach cannot
            // leave stale handlers. Attaching the converter also sets _lastUnit from it.
            if (other._unitTypeSource != null)
                AttachUnitTypeSource(other._unitTypeSource);
            if (other.UnitConverter != null)
                AttachUnitConverter(other.UnitConverter);
            if (other.BoundedValue != null)
                AttachBoundedValue(other.BoundedValue);
            // The incrementer is shared and not owned, so disposing this copy leaves it
            // undisposed.
            _incrementer = other.Incrementer();
            _disposeIncrementer = false;
        }

        #endregion

        #region Properties

        public virtual T Value
        {
            // Converted on every read, with no cached copy, so a changed converter shows at once.
            get => _boundedValue == null ? default(T) : Convert(_boundedValue.Value);
            set
            {
                if (IsReadOnly)
                    throw new InvalidOperationException($"The numeric property \"{DebugInformation?.FullName}\" is read-only.");
                // Passes the read-only check, then converts back to the bounded value's unit and
                // writes.
                InternalSetValue(value);
            }
        }

        public virtual T Minimum => _boundedValue == null ? default(T) : Convert(_boundedValue.Minimum);

        public virtual T Maximum => _boundedValue == null ? default(T) : Convert(_boundedValue.Maximum);

        public virtual int DecimalDigits
        {
            get => _decimalDigits;
            set
            {
                // Setting the same value does not raise a notice.
                if (_decimalDigits == value)
                    return;
                _decimalDigits = value;
                RaisePropertyChanged(nameof(DecimalDigits));
            }
        }

        /// <summary>
        /// The display unit. With a unit source the source is written and the unit follows it;
        /// otherwise the converter's target unit is changed, which throws for a unit the value
        /// cannot be converted to.
        /// </summary>
        public virtual UnitType Unit
        {
            // The converter's unit is used first, then the bounded value's own unit, then
            // UnitType.None.
            get => _unitConverter?.TargetUnit ?? _boundedValue?.Unit ?? UnitType.None;
            set
            {
                if (Unit == value)
                    return;
                if (_unitTypeSource != null && !_unitTypeSource.IsReadOnly)
                    _unitTypeSource.Value = value;
                else
                    _unitConverter.TargetUnit = value;
                // The converter reports the change; this covers a converter that stays silent.
                CheckUnitChanged();
            }
        }

        /// <summary>
        /// Without an incrementer, the shared empty choice is returned, so reads do not hit null.
        /// </summary>
        public virtual IChoiceProperty<T> IncrementsChoice => _incrementer?.Increments ?? NullChoiceProperty<T>.EmptyChoiceProperty;

        IReadOnlyChoiceProperty<T> IReadOnlyNumericProperty<T>.IncrementsChoice => IncrementsChoice;

        [Obsolete("Increment and Increments are replaced by IncrementsChoice (to choose the current increment) and 2 services (IncrementValue and DecrementValue) to change the value.")]
        public virtual T Increment
        {
            get => IncrementsChoice.Value;
            set => IncrementsChoice.Value = value;
        }

        /// <summary>
        /// Setting replaces the increments; the current increment stays selected when it is among
        /// the new ones.
        /// </summary>
        [Obsolete("Increment and Increments are replaced by IncrementsChoice (to choose the current increment) and 2 services (IncrementValue and DecrementValue) to change the value.")]
        public virtual IReadOnlyList<T> Increments
        {
            get => IncrementsChoice.AvailableValues;
            set
            {
                var current = IncrementsChoice.Value;
                var strategy = new PredefinedStrategy<T>(value, NotificationLock);
                // For example, if the current increment is 0.5 and the new list is {0.1, 1}, then
                // 0.5 is absent, so the increment the new strategy already selects is kept. If the
                // new list contains 0.5, it stays selected. The new strategy is owned and disposed
                // on replacement.
                SwapIncrements(strategy, value.Contains(current) ? current : strategy.Increments.Value, true);
            }
        }

        public virtual IBoundedValue<T> BoundedValue
        {
            get => _boundedValue;
            // Goes through Swap with the current converter, so the new value is validated and
            // every property is announced.
            set => Swap(value, UnitConverter);
        }

        public virtual IUnitConverter<T> UnitConverter
        {
            get => _unitConverter;
            set => Swap(BoundedValue, value);
        }

        protected ILogger Logger { get; }

        #endregion

        #region Initialization

        /// <summary>
        /// Sets the converter and the display unit. The converter must be able to convert from the
        /// bounded value's unit to unitType.
        /// </summary>
        protected void InitializeUnitInternal(UnitType unitType, IUnitConverter<T> unitConverter, IBoundedValue<T> boundedValue)
        {
            if (unitConverter == null) throw new ArgumentNullException(nameof(unitConverter));
            if (unitConverter.TargetUnit != unitType)
                unitConverter.TargetUnit = unitType;
            ValidateCompatibility(unitConverter, boundedValue);
            // Detaches even when the same converter is passed again, so its Changed handler is
            // never subscribed twice.
            DetachUnitConverter();
            AttachUnitConverter(unitConverter);
        }

        /// <summary>
        /// As the other overload, with the display unit following unitTypeSource.
        /// </summary>
        protected void InitializeUnitInternal(IObservableValue<UnitType> unitTypeSource, IUnitConverter<T> unitConverter, IBoundedValue<T> boundedValue)
        {
            if (unitTypeSource == null) throw new ArgumentNullException(nameof(unitTypeSource));
            DetachUnitTypeSource();
            // The source is attached before the converter is validated; if validation throws, the
            // source stays attached.
            AttachUnitTypeSource(unitTypeSource);
            InitializeUnitInternal(unitTypeSource.Value, unitConverter, boundedValue);
        }

        /// <summary>
        /// Sets the presented bounded value and the increments (the first one is selected). Without
        /// a converter the value is shown in its own unit.
        /// </summary>
        protected void Initialize(IBoundedValue<T> boundedValue, IReadOnlyList<T> increments)
        {
            if (boundedValue == null) throw new ArgumentNullException(nameof(boundedValue));
            if (_unitConverter == null)
                AttachUnitConverter(new NullUnitConverter<T>(boundedValue.Unit, boundedValue.Unit));
            DetachBoundedValue();
            AttachBoundedValue(boundedValue);
            // Null or empty increments leave any existing incrementer in place.
            if (increments != null && increments.Count > 0)
            {
                var strategy = new PredefinedStrategy<T>(increments, NotificationLock);
                // The strategy is created here, so it is owned; its initial selection is written
                // back as the default increment.
                SetIncrementer(strategy, strategy.Increments.Value, true);
            }
        }

        #endregion

        #region Methods

        public virtual void SetValue(T value)
        {
            InternalSetValue(value);
        }

        public virtual void IncrementValue(int delta = 1)
        {
            // Steps the displayed value in display units and writes through the Value setter, so
            // the read-only check and the conversion back both apply. Throws
            // InvalidOperationException when there are no increments.
            Value = EnsureIncrementer().Increment(Value, delta);
        }

        public virtual void DecrementValue(int delta = 1)
        {
            Value = EnsureIncrementer().Decrement(Value, delta);
        }

        /// <summary>
        /// Throws NotSupportedException when the converter cannot convert the bounded value's unit
        /// to its target unit.
        /// </summary>
        public virtual void ValidateUnitTypeChangeCompatibility(IUnitConverter<T> unitConverter, IBoundedValue<T> boundedValue)
        {
            ValidateCompatibility(unitConverter, boundedValue);
        }

        public virtual void Swap(IBoundedValue<T> boundedValue, IUnitConverter<T> converter)
        {
            // Validation inside InternalSwap runs before anything is rebound, so an incompatible
            // pair throws and leaves the old binding in place.
            InternalSwap(boundedValue, converter);
            RaiseAll();
            CheckUnitChanged();
        }

        /// <summary>
        /// The incrementer stays owned by the caller; its current increment stays selected.
        /// </summary>
        public virtual void Swap(IBoundedValue<T> boundedValue, IUnitConverter<T> converter, IIncrementer<T> incrementer)
        {
            if (incrementer == null) throw new ArgumentNullException(nameof(incrementer));
            InternalSwap(boundedValue, converter);
            // The incrementer's own current increment is passed as the default, so writing it back
            // keeps the selection unchanged.
            SetIncrementer(incrementer, incrementer.Increments.Value, false);
            RaiseAll();
            CheckUnitChanged();
        }

        internal virtual void Swap(IBoundedValue<T> boundedValue, IIncrementer<T> incrementer, T defaultIncrement, bool disposeIncrementer)
        {
            if (incrementer == null) throw new ArgumentNullException(nameof(incrementer));
            // The current converter is kept, so only the new bounded value is validated and bound;
            // this overload does not call CheckUnitChanged.
            InternalSwap(boundedValue, _unitConverter);
            SetIncrementer(incrementer, defaultIncrement, disposeIncrementer);
            RaiseAll();
        }

        /// <summary>
        /// Replaces the incrementer and selects defaultIncrement. With disposeIncrementer the
        /// property owns the incrementer and disposes it when it is replaced or disposed.
        /// </summary>
        internal void SwapIncrements(IIncrementer<T> incrementer, T defaultIncrement, bool disposeIncrementer)
        {
            if (incrementer == null) throw new ArgumentNullException(nameof(incrementer));
            SetIncrementer(incrementer, defaultIncrement, disposeIncrementer);
            // Only the increment notices are raised, not the full RaiseAll.
            RaiseIncrementsChanged();
        }

        internal virtual IIncrementer<T> Incrementer()
        {
            return _incrementer;
        }

        /// <summary>
        /// Replaces the increments and decimal digits of targetUnit when it is the current unit.
        /// </summary>
        public virtual void UpdateUnitParameters(UnitType targetUnit, IEnumerable<T> increments, T defaultIncrement, int decimalDigits)
        {
            // Parameters for any unit other than the current one are dropped, not stored.
            if (targetUnit != Unit)
                return;
            // Replaces the increments with a new owned strategy; the old incrementer is disposed
            // if it was owned.
            SwapIncrements(new PredefinedStrategy<T>(increments, NotificationLock), defaultIncrement, true);
            DecimalDigits = decimalDigits;
        }

        public virtual void NotifyValuePropertyChanged() => RaisePropertyChanged(nameof(Value));

        public virtual void NotifyReadOnlyPropertyChanged() => RaiseReadOnlyPropertyChanged();

        public virtual void NotifyUnitPropertyChanged() => RaisePropertyChanged(nameof(Unit));

        public virtual void NotifyMinimumPropertyChanged() => RaisePropertyChanged(nameof(Minimum));

        public virtual void NotifyMaximumPropertyChanged() => RaisePropertyChanged(nameof(Maximum));

        public void ActivateLog() => Logger.ActivateLog();

        public void DeactivateLog() => Logger.DeactivateLog();

        protected void LogSetValue(T value)
        {
            if (Logger.IsEnabled)
                Logger.Log($"{DebugInformation?.FullName} : set value \"{value}\" ({Unit}){Environment.NewLine}");
        }

        /// <summary>
        /// Writes value, converted back to the bounded value's unit, without the read-only check.
        /// </summary>
        protected virtual void InternalSetValue(T value)
        {
            if (_boundedValue == null)
                throw new InvalidOperationException("The numeric property has no bounded value.");
            // Both hooks receive the display-unit value, not the converted source value.
            DebugInformation?.Hook?.PreHook(value, DebugInformation);
            var sourceValue = ConvertBack(value);
            // ObservableValue<T> instances are written through their SetValue method; any other
            // bounded value through its Value setter.
            if (_boundedValue is ObservableValue<T> observableValue)
                observableValue.SetValue(sourceValue);
            else
                _boundedValue.Value = sourceValue;
            DebugInformation?.Hook?.PostHook(value, DebugInformation);
            LogSetValue(value);
        }

        protected override bool IsValueReadOnly()
        {
            // Only the bounded value decides read-only; the converter and the unit source have no
            // say.
            return _boundedValue == null || _boundedValue.IsReadOnly;
        }

        /// <summary>
        /// Announces every property, for changes that can alter all of them.
        /// </summary>
        protected void RaiseAll()
        {
            // Value, Minimum and Maximum come first, then unit, digits, increments and colour,
            // with read-only last.
            NotifyValuePropertyChanged();
            NotifyMinimumPropertyChanged();
            NotifyMaximumPropertyChanged();
            NotifyUnitPropertyChanged();
            RaisePropertyChanged(nameof(DecimalDigits));
            RaiseIncrementsChanged();
            RaisePropertyChanged(nameof(Color));
            NotifyReadOnlyPropertyChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed from all three sources, and the incrementer is disposed
                // only if owned.
                DetachBoundedValue();
                DetachUnitConverter();
                DetachUnitTypeSource();
                ReleaseIncrementer();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Private methods

        private T Convert(T value) => _unitConverter == null ? value : _unitConverter.Convert(value);

        private T ConvertBack(T value) => _unitConverter == null ? value : _unitConverter.ConvertBack(value);

        private IIncrementer<T> EnsureIncrementer()
        {
            return _incrementer ?? throw new InvalidOperationException("The numeric property has no increments.");
        }

        private static void ValidateCompatibility(IUnitConverter<T> unitConverter, IBoundedValue<T> boundedValue)
        {
            // Both arguments are required; a null converter or bounded value throws
            // ArgumentNullException before convertibility is checked.
            if (unitConverter == null) throw new ArgumentNullException(nameof(unitConverter));
            if (boundedValue == null) throw new ArgumentNullException(nameof(boundedValue));
            // The NotSupportedException names the source unit and the target unit.
            if (!unitConverter.IsConvertible(boundedValue.Unit, unitConverter.TargetUnit))
                throw new NotSupportedException($"Cannot convert {boundedValue.Unit} to {unitConverter.TargetUnit}.");
        }

        /// <summary>
        /// A null bounded value unbinds the property, which then reads default(T).
        /// </summary>
        private void InternalSwap(IBoundedValue<T> boundedValue, IUnitConverter<T> converter)
        {
            // A null bounded value skips validation, so any converter is accepted when unbinding.
            if (boundedValue != null)
                ValidateCompatibility(converter, boundedValue);
            // Rebinding happens only for a different instance, so passing the current converter or
            // bounded value keeps its subscription and _lastUnit as they are.
            if (!ReferenceEquals(converter, _unitConverter))
            {
                DetachUnitConverter();
                AttachUnitConverter(converter);
            }
            if (!ReferenceEquals(boundedValue, _boundedValue))
            {
                DetachBoundedValue();
                if (boundedValue != null)
                    AttachBoundedValue(boundedValue);
            }
        }

        private void SetIncrementer(IIncrementer<T> incrementer, T defaultIncrement, bool disposeIncrementer)
        {
            // Only a different incrementer releases the old one, so passing the current one again
            // does not dispose it.
            if (!ReferenceEquals(incrementer, _incrementer))
                ReleaseIncrementer();
            _incrementer = incrementer;
            _disposeIncrementer = disposeIncrementer;
            // Writing the choice's Value selects the default increment.
            incrementer.Increments.Value = defaultIncrement;
        }

        private void ReleaseIncrementer()
        {
            if (_disposeIncrementer)
                _incrementer?.Dispose();
            // Cleared whether or not it was disposed, so a borrowed incrementer is only dropped.
            _incrementer = null;
            _disposeIncrementer = false;
        }

        private void RaiseIncrementsChanged()
        {
            // The obsolete names are announced alongside IncrementsChoice, so bindings to either
            // stay current.
            RaisePropertyChanged(nameof(Increment));
            RaisePropertyChanged(nameof(Increments));
            RaisePropertyChanged(nameof(IncrementsChoice));
        }

        private void CheckUnitChanged()
        {
            var unit = Unit;
            // The event fires once per distinct unit; repeated calls after the same change raise
            // nothing.
            if (unit == _lastUnit)
                return;
            _lastUnit = unit;
            NumericPropertyUnitChanged?.Invoke(this, EventArgs.Empty);
        }

        private void AttachBoundedValue(IBoundedValue<T> boundedValue)
        {
            _boundedValue = boundedValue;
            _boundedValue.PropertyChanged += OnBoundedValuePropertyChanged;
        }

        private void DetachBoundedValue()
        {
            if (_boundedValue != null)
                _boundedValue.PropertyChanged -= OnBoundedValuePropertyChanged;
            _boundedValue = null;
        }

        private void AttachUnitConverter(IUnitConverter<T> unitConverter)
        {
            _unitConverter = unitConverter;
            _unitConverter.Changed += OnUnitConverterChanged;
            // Records the attached converter's unit as the last reported one.
            _lastUnit = _unitConverter.TargetUnit;
        }

        private void DetachUnitConverter()
        {
            if (_unitConverter != null)
                _unitConverter.Changed -= OnUnitConverterChanged;
            _unitConverter = null;
        }

        private void AttachUnitTypeSource(IObservableValue<UnitType> unitTypeSource)
        {
            _unitTypeSource = unitTypeSource;
            _unitTypeSource.ValueChanged += OnUnitTypeSourceChanged;
        }

        private void DetachUnitTypeSource()
        {
            if (_unitTypeSource != null)
                _unitTypeSource.ValueChanged -= OnUnitTypeSourceChanged;
            _unitTypeSource = null;
        }

        /// <summary>
        /// Only Value, Minimum, Maximum and IsReadOnly are forwarded; a unit notice from the
        /// bounded value is ignored here.
        /// </summary>
        private void OnBoundedValuePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IBoundedValue<T>.Value):
                    NotifyValuePropertyChanged();
                    break;
                case nameof(IBoundedValue<T>.Minimum):
                    NotifyMinimumPropertyChanged();
                    break;
                case nameof(IBoundedValue<T>.Maximum):
                    NotifyMaximumPropertyChanged();
                    break;
                case nameof(IBoundedValue<T>.IsReadOnly):
                    NotifyReadOnlyPropertyChanged();
                    break;
            }
        }

        /// <summary>
        /// A converter change can alter every converted number.
        /// </summary>
        private void OnUnitConverterChanged(object sender, EventArgs e)
        {
            // RaiseAll re-reads every converted number; CheckUnitChanged then reports a unit
            // change once.
            RaiseAll();
            CheckUnitChanged();
        }

        private void OnUnitTypeSourceChanged(object sender, EventArgs e)
        {
            // The unit is copied into the converter only when it differs, to avoid a redundant
            // write. CheckUnitChanged then fires the unit event even if the converter raised no
            // Changed; if the converter already reported the change, _lastUnit matches and nothing
            // repeats.
            if (_unitConverter != null && _unitConverter.TargetUnit != _unitTypeSource.Value)
                _unitConverter.TargetUnit = _unitTypeSource.Value;
            CheckUnitChanged();
        }

        #endregion
    }
}
