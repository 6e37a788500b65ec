/*
 * Ties a presentable numeric property and a bounded position value to a PositionLinker that drives
 * one or more Position objects. After construction, optional Link methods attach outside sources:
 * the unit system, the resolution, the group selection or group list, and the specimen. An event
 * from one of these sources refreshes the property's unit converter or unit parameters, swaps the
 * linker's position list, or raises a value-changed notification on the bounded value. External
 * changes of the linked positions arrive through the linker's
 * ChildPositionChangedFromAnExternalSet event and take the same notification path. Dispose can be
 * called more than once, and every handler checks the disposed flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.Tool;
using Minoza.BusinessCore.Specimen;

namespace Minoza.Model.Position
{
    /// <summary>
    /// Accessor to the model's position
    /// </summary>
    /// <remarks>
    /// To see usage of this Accessor, see <see cref="PositionManager.BusinessPositionAccessor"/>
    /// </remarks>
    internal sealed class PositionAccessor : IPositionAccessor
    {
        /// <summary>
        /// Readonly and never set to null, unlike the other fields; Dispose disposes it but the
        /// reference stays.
        /// </summary>
        private readonly BoundedValue<double> _positionValue;

        /// <summary>
        /// Owned by this accessor: Dispose disposes it, which unregisters it from its positions.
        /// </summary>
        private PositionLinker _positionLinker;
        private NumericProperty<double> _positionProperty;
        private IChoiceValue<UnitType> _unitSystemObserver;
        private IChoiceValue<IGroup> _groupSelector;
        private IBoundedValue<double> _observableResolution;
        private Func<IUnitConverter<double>> _unitConverterAccessor;
        private Func<IReadOnlyList<Position>> _positionListAccessor;
        private IObservableValue<ISpecimen> _observableSpecimen;

        /// <summary>
        /// Set before any unsubscription, so a handler invoked while Dispose runs, or afterwards,
        /// returns early.
        /// </summary>
        bool _isDisposed;

        /// <summary>
        /// Presentable Property to use in <see cref="IPresenterManager.DistanceDisplayerPresenter"/> 
        /// </summary>
        public INumericProperty<double> Position
        {
            get { return _positionProperty; }
        }

        /// <summary>
        /// Debugger name for Debugger potential use
        /// </summary>
        public string DebugName { get; }

        public IBoundedValue<double> PositionValue
        {
            get { return _positionValue; }
        }

        public IUnitConverter<double> Converter { get; }

        /// <summary>
        /// Constructor of <see cref="PositionAccessor"/>
        /// </summary>
        /// <param name="positionLinker">Link that the accessor will manage in its lifetime</param>
        /// <param name="positionValue">A bounded value with boundaries independent from current converter</param>
        /// <param name="positionProperty">The presentable property to manage when other values change</param>
        /// <param name="converter">A converter to convert other units into the unit system of the <see cref="positionLinker"/></param>
        public PositionAccessor(PositionLinker positionLinker, BoundedValue<double> positionValue, NumericProperty<double> positionProperty, IUnitConverter<double> converter, string debugName = "Blank Accessor")
        {
            positionValue.ThrowIfNull("positionValue");
            positionProperty.ThrowIfNull("positionProperty");

            DebugName = debugName;

            _positionLinker = positionLinker;
            _positionProperty = positionProperty;
            _positionValue = positionValue;
            Converter = converter;

            // Only external changes reach this handler; the notifications the linker raises during
            // its own write are filtered inside PositionLinker.
            _positionLinker.ChildPositionChangedFromAnExternalSet += OnPositionChanged;
        }

        public void Dispose()
        {
            // A second call returns here, so disposing twice has no further effect.
            if (_isDisposed)
                return;

            _isDisposed = true;

            // The linker is disposed before its handler is removed; its Dispose only unregisters
            // from the positions and raises nothing.
            _positionLinker.Dispose();
            _positionLinker.ChildPositionChangedFromAnExternalSet -= OnPositionChanged;
            _positionLinker = null;

            _positionProperty.Dispose();
            _positionProperty = null;

            _positionValue.Dispose();

            // These sources are optional, so each is unsubscribed only if its Link method was
            // called.
            if (_unitSystemObserver != null)
            {
                _unitSystemObserver.ValueChanged -= OnUnitSystemChanged;
                _unitSystemObserver = null;
            }

            if (_groupSelector != null)
            {
                _groupSelector.ValueChanged -= OnGroupSelectorChanged;
                _groupSelector.AvailableValues.CollectionChanged -= OnGroupsChanged;
                _groupSelector = null;
            }

            if (_observableResolution != null)
            {
                _observableResolution.ValueChanged -= OnObservableResolutionChanged;
                _observableResolution = null;
            }

            if (_observableSpecimen != null)
            {
                _observableSpecimen.ValueChanged -= OnSpecimenChanged;
                _observableSpecimen = null;
            }
        }
        
        public void LinkUnitSystemObserver(IChoiceValue<UnitType> unitSystemObserver)
        {
            unitSystemObserver.ThrowIfNull("unitSystemObserver");
            // Only one unit system source is allowed; a second call throws instead of stacking
            // handlers.
            if (_unitSystemObserver != null)
                throw new InvalidOperationException("Must not call LinkUnitSystemObserver twice.");

            _unitSystemObserver = unitSystemObserver;
            _unitSystemObserver.ValueChanged += OnUnitSystemChanged;
        }

        public void LinkObservableResolution(IBoundedValue<double> observableResolution)
        {
            observableResolution.ThrowIfNull("observableResolution");
            _observableResolution = observableResolution;
        
            // Applies the current resolution at once, so the property has increments before the
            // first ValueChanged arrives.
            UpdateUnitParametersFromResolution(observableResolution.Value, observableResolution.Unit);
            _observableResolution.ValueChanged += OnObservableResolutionChanged;

        }

        public void LinkWithCurrentGroup(IChoiceValue<IGroup> groupSelector, Func<IReadOnlyList<Position>> positionListAccessor, Func<IUnitConverter<double>> unitConverterAccessor)
        {
            groupSelector.ThrowIfNull("groupSelector");
            positionListAccessor.ThrowIfNull("positionListAccessor");

            // _groupSelector is shared by both group link methods, so it acts as the guard that
            // allows only one of them, and only once.
            if (_groupSelector != null)
                throw new InvalidOperationException("Cannot call both LinkWithCurrentGroup() and LinkWithAllGroups(), or call either of them twice.");

            _groupSelector = groupSelector;
            _positionListAccessor = positionListAccessor;
            _unitConverterAccessor = unitConverterAccessor;

            // Reacts to a different group being selected; the list of available groups is not
            // watched in this mode.
            _groupSelector.ValueChanged += OnGroupSelectorChanged;
        }

        public void LinkWithAllGroups(IChoiceValue<IGroup> groupSelector, Func<IReadOnlyList<Position>> positionListAccessor, Func<IUnitConverter<double>> unitConverterAccessor)
        {
            groupSelector.ThrowIfNull("groupSelector");
            positionListAccessor.ThrowIfNull("positionListAccessor");

            if (_groupSelector != null)
                throw new InvalidOperationException("Cannot call both LinkWithCurrentGroup() and LinkWithAllGroups(), or call either of them twice.");

            _groupSelector = groupSelector;
            _positionListAccessor = positionListAccessor;
            _unitConverterAccessor = unitConverterAccessor;

            // Reacts to groups being added or removed; selection changes are not watched in this
            // mode, and these events never swap the unit converter.
            _groupSelector.AvailableValues.CollectionChanged += OnGroupsChanged;
        }

        public void LinkWithObservableSpecimen(IObservableValue<ISpecimen> observableSpecimen)
        {
            observableSpecimen.ThrowIfNull("observableSpecimen");
            _observableSpecimen = observableSpecimen;
            _observableSpecimen.ValueChanged += OnSpecimenChanged;
        }

        private void RaisePositionChanged()
        {
            // Goes through OnPositionChanged, so a notification requested after disposal is
            // dropped as well.
            OnPositionChanged(this, _positionValue.Value);
        }

        private void OnPositionChanged(object sender, double newValue)
        {
            if (_isDisposed)
                return;

            // Only notifies; the value is read through the bounded value, and the newValue
            // argument is not used.
            _positionValue.NotifyValuePropertyChanged();
        }

        private void OnUnitSystemChanged(object sender, EventArgs e)
        {
            if (_isDisposed)
                return;

            _positionProperty.UnitConverter.TargetUnit = _unitSystemObserver.Value;
        }

        private void OnGroupSelectorChanged(object sender, EventArgs e)
        {
            if (_isDisposed || _positionListAccessor == null)
                return;

            // The old value must be read before SetPositionList, because afterwards the linker
            // reads the first position of the new list.
            var oldModelPosition = _positionLinker.Value; // Capture old model position
            var positions = _positionListAccessor.Invoke();
            UpdatePositionCollection(positions);
            // The converter is fetched after the list swap, and only on selection changes.
            UpdateUnitConverter();
            // Compares approximately; for example, an old value of 12.0 and a new value of 12.0
            // raise nothing, while 12.0 followed by 30.0 raises a notification.
            RaiseIfChanged(oldModelPosition);
        }

        private void OnGroupsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_isDisposed || _positionListAccessor == null)
                return;

            var oldModelPosition = _positionLinker.Value; // Capture old model position
            var positions = _positionListAccessor.Invoke();
            UpdatePositionCollection(positions);
            RaiseIfChanged(oldModelPosition);
        }

        private void OnObservableResolutionChanged(object sender, EventArgs e)
        {
            if (_isDisposed)
                return;

            UpdateUnitParametersFromResolution(_observableResolution.Value, _observableResolution.Unit);
        }

        private void UpdatePositionCollection(IReadOnlyList<Position> positions)
        {
            // PositionLinker.SetPositionList throws on an empty list, so an empty result keeps the
            // previous positions instead.
            if (positions.Count == 0) // Don't update if there is no positions
                return;

            _positionLinker.SetPositionList(positions);
        }

        private void UpdateUnitConverter()
        {
            // A null accessor or a null converter leaves the current converter in place.
            var unitConverter = _unitConverterAccessor?.Invoke();

            if (unitConverter == null)
                return;

            _positionProperty.UnitConverter = unitConverter;
        }

        private void RaiseIfChanged(double previousValue)
        {
            var newValue = _positionLinker.Value;

            if (Comparison.AreApproximatelyEqual(previousValue, newValue))
                return;

            RaisePositionChanged();
        }

        private void UpdateUnitParametersFromResolution(double value, UnitType distanceUnit)
        {
            // A resolution of about zero, or UnitType.None, leaves the previous unit parameters in
            // place.
            if (Comparison.AreApproximatelyEqual(value, 0) || distanceUnit == UnitType.None) // No update if value is 0
                return;

            var mmDecimalDigits = UnitProperties.GetDefaultDecimalDigitCount(UnitType.Millimeter);
            // Both unit systems are updated from the same resolution; e.g. 1 mm gives 1 mm and
            // 1/25.4 ≈ 0.03937 inch, which is rounded to the inch default digit count, so 0.039 if
            // that count were three.
            var convertedMMValue = Math.Round(UnitUtils.Convert(value, distanceUnit, UnitType.Millimeter), mmDecimalDigits);
            var inchDecimalDigits = UnitProperties.GetDefaultDecimalDigitCount(UnitType.Inch);
            var convertedInchValue = Math.Round(UnitUtils.Convert(value, distanceUnit, UnitType.Inch), inchDecimalDigits);

            // The increment lists are built from the rounded values, so the offered steps match
            // the digits shown.
            var mmIncrements = UnitProperties.GetDefaultIncrementList(UnitType.Millimeter, convertedMMValue);
            var inchIncrements = UnitProperties.GetDefaultIncrementList(UnitType.Inch, convertedInchValue);

            _positionProperty.UpdateUnitParameters(UnitType.Millimeter, mmIncrements, convertedMMValue, mmDecimalDigits);
            _positionProperty.UpdateUnitParameters(UnitType.Inch, inchIncrements, convertedInchValue, inchDecimalDigits);
        }

        private void OnSpecimenChanged(object sender, EventArgs e)
        {
            if (_isDisposed)
                return;

            // Unlike group changes, no old value is compared here; a specimen change always raises
            // a notification.
            RaisePositionChanged();
        }
    }
}
