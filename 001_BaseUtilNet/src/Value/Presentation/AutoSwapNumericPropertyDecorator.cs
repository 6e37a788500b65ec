/*
 * Wraps a NumericProperty<T> and, whenever its unit changes, replaces the wrapped property's
 * incrementer, default increment and decimal digits with the set stored for that unit in a
 * per-unit map. Almost every member forwards straight to the wrapped property, and only the unit
 * handling adds logic. A unit change can arrive in two ways. It can come through this decorator's
 * Unit setter, which detaches its own unit-changed handler while setting the unit and then applies
 * the map entry itself. Or it can be made directly on the wrapped property, whose
 * NumericPropertyUnitChanged event triggers the same lookup. The map needs an entry for every unit
 * the property is switched to, otherwise a KeyNotFoundException is thrown.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Value.Presentation
{
    /// <summary>
    /// Automatically swaps between given increments, bounded values, default increments and decimal digits depending on the currently used unit type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    internal class AutoSwapNumericPropertyDecorator<T> : NumericProperty<T> where T : IComparable
    {
        /// <summary>
        /// The internal numeric property.
        /// </summary>
        private readonly NumericProperty<T> _internalNumericProperty;

        /// <summary>
        /// A map that holds the bounded value, increments and increments choice for each supported unit type.
        /// </summary>
        private readonly Dictionary<UnitType, UnitDependentProperties<T>> _unitParameters;

        #region NumericProperty implementation

        /// <inheritdoc />
        public override T Value
        {
            // Value and the other overrides in this region read and write the wrapped property
            // directly, so the decorator holds no copy of these values and all behaviour on a set
            // is the wrapped property's own.
            get => _internalNumericProperty.Value;
            set => _internalNumericProperty.Value = value;
        }

        /// <inheritdoc />
        public override T Maximum
        {
            get => _internalNumericProperty.Maximum;
        }

        /// <inheritdoc />
        public override T Minimum
        {
            get => _internalNumericProperty.Minimum;
        }

        /// <inheritdoc />
        public override IChoiceProperty<T> IncrementsChoice
        {
            get => _internalNumericProperty.IncrementsChoice;
        }

        /// <inheritdoc />
        public override T Increment
        {
            get => _internalNumericProperty.Increment;
            set => _internalNumericProperty.Increment = value;
        }

        /// <inheritdoc />
        public override IReadOnlyList<T> Increments
        {
            get => _internalNumericProperty.Increments;
            set => _internalNumericProperty.Increments = value;
        }

        /// <inheritdoc />
        public override IBoundedValue<T> BoundedValue
        {
            get => _internalNumericProperty.BoundedValue;
            set => _internalNumericProperty.BoundedValue = value;
        }

        /// <inheritdoc />
        public override int DecimalDigits
        {
            get => _internalNumericProperty.DecimalDigits;
            set => _internalNumericProperty.DecimalDigits = value;
        }

        /// <inheritdoc />
        public override IUnitConverter<T> UnitConverter
        {
            get => _internalNumericProperty.UnitConverter;
            set => _internalNumericProperty.UnitConverter = value;
        }

        /// <inheritdoc />
        public override bool IsAvailable
        {
            get => _internalNumericProperty.IsAvailable;
            set => _internalNumericProperty.IsAvailable = value;
        }

        /// <inheritdoc />
        public override bool IsReadOnly
        {
            get => _internalNumericProperty.IsReadOnly;
            set => _internalNumericProperty.IsReadOnly = value;
        }

        /// <inheritdoc />
        public override Color Color
        {
            get => _internalNumericProperty.Color;
            set => _internalNumericProperty.Color = value;
        }

        /// <inheritdoc />
        public override DebugInformation DebugInformation
        {
            get => _internalNumericProperty.DebugInformation;
            set => _internalNumericProperty.DebugInformation = value;
        }

        /// <inheritdoc />
        internal override INotificationLock NotificationLock
        {
            get => _internalNumericProperty.NotificationLock;
        }

        #endregion // NumericProperty implementation

        /// <summary>
        /// Constructs a <see cref="AutoSwapNumericPropertyDecorator{T}"/> object.
        /// </summary>
        /// <param name="otherNumericProperty"></param>
        /// <param name="convertersAndIncrementersForUnits"></param>
        public AutoSwapNumericPropertyDecorator(NumericProperty<T> otherNumericProperty, Dictionary<UnitType, UnitDependentProperties<T>> convertersAndIncrementersForUnits)
        {
            // Neither argument is checked for null, and the dictionary reference is stored as
            // given, so later changes the caller makes to that dictionary are seen here.
            _internalNumericProperty = otherNumericProperty;
            _unitParameters = convertersAndIncrementersForUnits;

            // These subscriptions let a unit set directly on the wrapped property still swap in
            // the matching per-unit parameters. They also let listeners of this decorator receive
            // the wrapped property's change notifications.
            _internalNumericProperty.NumericPropertyUnitChanged += OnInternalNumericPropertyUnitChanged;
            _internalNumericProperty.PropertyChanged += OnInternalNumericPropertyPropertyChanged;
        }

        /// <inheritdoc />
        public override event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <inheritdoc />
        public override UnitType Unit
        {
            get => _internalNumericProperty.Unit;
            set
            {
                // Validation comes first, so an unknown unit throws KeyNotFoundException before
                // the wrapped property's unit is touched.
                ValidateTargetUnitInUnitMap(value);
                //Supress change event in order to not overwrite the swapped parameters.
                _internalNumericProperty.NumericPropertyUnitChanged -= OnInternalNumericPropertyUnitChanged;
                _internalNumericProperty.Unit = value;
                _internalNumericProperty.NumericPropertyUnitChanged += OnInternalNumericPropertyUnitChanged;
                // With the handler detached, the parameters are applied exactly once here, after
                // the unit has already changed on the wrapped property.
                SetNewUnitParameters(value);
            }
        }

        /// <inheritdoc />
        public override void ValidateUnitTypeChangeCompatibility(IUnitConverter<T> unitConverter, IBoundedValue<T> boundedValue)
        {
            _internalNumericProperty.ValidateUnitTypeChangeCompatibility(unitConverter, boundedValue);
        }

        /// <inheritdoc />
        public override void DecrementValue(int delta = 1)
        {
            _internalNumericProperty.DecrementValue(delta);
        }

        /// <inheritdoc />
        public override void IncrementValue(int delta = 1)
        {
            _internalNumericProperty.IncrementValue(delta);
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            // The decorator treats the wrapped property as owned: both handlers are unhooked
            // before it is disposed, so no further events from it reach this decorator.
            if (disposing)
            {
                if (_internalNumericProperty != null)
                {
                    _internalNumericProperty.NumericPropertyUnitChanged -= OnInternalNumericPropertyUnitChanged;
                    _internalNumericProperty.PropertyChanged -= OnInternalNumericPropertyPropertyChanged;
                    _internalNumericProperty.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <inheritdoc />
        public override void UpdateUnitParameters(UnitType targetUnit, IEnumerable<T> increments, T defaultIncrement, int decimalDigits)
        {
            UnitDependentProperties<T> incrementerToRemove;
            // An existing entry for the unit has its incrementer disposed before being replaced. A
            // unit with no entry yet is simply added, which also makes it a valid target for the
            // Unit setter afterwards.
            if (_unitParameters.TryGetValue(targetUnit, out incrementerToRemove))
            {
                incrementerToRemove.Incrementer.Dispose();
            }
            // The new strategy gets its own NotificationLock(null) and has its selected increment
            // set to the default. For example, increments 0.1, 1, 10 with default 1 start out on
            // 1.
            PredefinedStrategy<T> newIncrementer = new PredefinedStrategy<T>(increments, new NotificationLock(null));
            newIncrementer.Increments.Value = defaultIncrement;
            _unitParameters[targetUnit] = new UnitDependentProperties<T>(newIncrementer, defaultIncrement, decimalDigits);
            // Only the unit currently in use is applied at once; updating any other unit just
            // stores the parameters until that unit is selected. The unit applied is read from the
            // unit converter's target unit.
            if(targetUnit == _internalNumericProperty.Unit)
                SetNewUnitParameters(_internalNumericProperty.UnitConverter.TargetUnit);
        }

        /// <inheritdoc />
        public override void SetValue(T value)
        {
            _internalNumericProperty.SetValue(value);
        }

        /// <summary>
        /// Re-raises each notification of the wrapped property with this decorator as sender.
        /// </summary>
        private void OnInternalNumericPropertyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            PropertyChanged?.Invoke(this, e);
        }

        private void SetNewUnitParameters(UnitType targetUnit)
        {
            // The indexer throws KeyNotFoundException for a unit without an entry, so callers
            // validate first. The incrementer stays stored in the map after the swap, and a later
            // UpdateUnitParameters for the same unit disposes it.
            UnitDependentProperties<T> parameters = _unitParameters[targetUnit];
            _internalNumericProperty.SwapIncrements(parameters.Incrementer, parameters.DefaultIncrement, false);
            _internalNumericProperty.DecimalDigits = parameters.DecimalDigits;
        }

        private void ValidateTargetUnitInUnitMap(UnitType targetUnit)
        {
            if (!_unitParameters.ContainsKey(targetUnit))
                throw new KeyNotFoundException($"{targetUnit.ToString()} must be available in {nameof(_unitParameters)} unit list.");
        }

        /// <summary>
        /// Runs only for unit changes made on the wrapped property outside this decorator's Unit
        /// setter, because that setter detaches this handler while it sets the unit.
        /// </summary>
        private void OnInternalNumericPropertyUnitChanged(object sender, EventArgs e)
        {
            ValidateTargetUnitInUnitMap(_internalNumericProperty.Unit);
            SetNewUnitParameters(_internalNumericProperty.Unit);
        }

        /// <summary>
        /// The Swap overloads pass their arguments straight to the wrapped property without
        /// consulting the per-unit map. The next unit change therefore again replaces the
        /// incrementer with the map entry.
        /// </summary>
        public override void Swap(IBoundedValue<T> boundedValue, IUnitConverter<T> converter)
        {
            _internalNumericProperty.Swap(boundedValue, converter);
        }

        public override void Swap(IBoundedValue<T> boundedValue, IUnitConverter<T> converter, IIncrementer<T> incrementer)
        {
            _internalNumericProperty.Swap(boundedValue, converter, incrementer);
        }

        internal override void Swap(IBoundedValue<T> boundedValue, IIncrementer<T> incrementer, T defaultIncrement, bool disposeIncrementer)
        {
            _internalNumericProperty.Swap(boundedValue, incrementer, defaultIncrement, disposeIncrementer);
        }

        /// <summary>
        /// Returns whatever incrementer the wrapped property holds at the moment.
        /// </summary>
        internal override IIncrementer<T> Incrementer()
        {
            return _internalNumericProperty.Incrementer();
        }

        /// <summary>
        /// The Notify methods forward to the wrapped property, and any PropertyChanged it raises in
        /// response comes back out through OnInternalNumericPropertyPropertyChanged.
        /// </summary>
        public override void NotifyValuePropertyChanged()
        {
            _internalNumericProperty.NotifyValuePropertyChanged();
        }

        public override void NotifyReadOnlyPropertyChanged()
        {
            _internalNumericProperty.NotifyReadOnlyPropertyChanged();
        }

        public override void NotifyUnitPropertyChanged()
        {
            _internalNumericProperty.NotifyUnitPropertyChanged();
        }

        public override void NotifyMinimumPropertyChanged()
        {
            _internalNumericProperty.NotifyMinimumPropertyChanged();
        }

        public override void NotifyMaximumPropertyChanged()
        {
            _internalNumericProperty.NotifyMaximumPropertyChanged();
        }
    }
}
