/*
 * Exposes one axis layout builder as four numeric presentation properties that read the builder
 * through closures on every access. Reference point, element quantity and element length are
 * editable unless the axis is read-only, while total aperture is always read-only. Setting element
 * length or quantity writes the builder first and then raises value notifications on reference
 * point and total aperture, so their displays re-read the builder. A quantity edit then also calls
 * the owner's optional handler. The three distance properties share unit parameters, which
 * UpdateUnitSystem replaces together.
 */
using System;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe.PhasedArray.Transducer
{
    public sealed class TransducerAxis : ITransducerAxis
    {
        /// <summary>
        /// The builder is not null-checked here, so a null builder only fails on the first property
        /// read or write.
        /// </summary>
        private readonly IPhasedArrayAxisLayoutBuilder _axisLayoutBuilder;
        private readonly bool _isReadOnly;
        private readonly Action _elementQuantityChangeHandler;
        private readonly SimpleNumericProperty<double> _referencePoint;
        private readonly SimpleNumericProperty<int> _elementQuantity;
        private readonly SimpleNumericProperty<double> _elementLength;
        private readonly SimpleNumericProperty<double> _totalAperture;

        public INumericProperty<double> ReferencePoint
        {
            get { return _referencePoint; }
        }

        public INumericProperty<int> ElementQuantity
        {
            get { return _elementQuantity; }
        }

        public INumericProperty<double> ElementLength
        {
            get { return _elementLength; }
        }

        public IReadOnlyNumericProperty<double> TotalAperture
        {
            get { return _totalAperture; }
        }

        public TransducerAxis(IPhasedArrayAxisLayoutBuilder axisLayoutBuilder, bool isReadOnly, UnitSystem unitSystem, Action elementQuantityChangeHandler = null)
        {
            _axisLayoutBuilder = axisLayoutBuilder;
            _isReadOnly = isReadOnly;
            _elementQuantityChangeHandler = elementQuantityChangeHandler;

            var standardDistance = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            // The setters' closures use _referencePoint and _totalAperture only when invoked. By
            // then the constructor has assigned all four properties, even though total aperture is
            // created last.
            _referencePoint = InitializeReferencePoint(standardDistance);
            _elementQuantity = InitializeElementQuantity();
            _elementLength = InitializeElementLength(standardDistance);
            _totalAperture = InitializeTotalAperture(standardDistance);
        }

        private SimpleNumericProperty<double> InitializeTotalAperture(UnitParameters<double> unitParameters)
        {
            Func<double> getTotalAperture = () => _axisLayoutBuilder.TotalAperture.Value;
            Func<double> getMinimum = () => _axisLayoutBuilder.TotalAperture.Minimum;
            Func<double> getMaximum = () => _axisLayoutBuilder.TotalAperture.Maximum;
            // Total aperture is always read-only, whatever the axis flag, and it has no setter.
            Func<bool> isReadOnly = () => true;

            return new SimpleNumericProperty<double>(getTotalAperture, null, getMinimum, getMaximum, isReadOnly, unitParameters);
        }

        private SimpleNumericProperty<double> InitializeReferencePoint(UnitParameters<double> unitParameters)
        {
            Func<double> getReferencePoint = () => _axisLayoutBuilder.ReferencePoint.Value;
            Action<double> setReferencePoint = referencePoint => _axisLayoutBuilder.ReferencePoint.Value = referencePoint;
            Func<double> getReferencePointMin = () => _axisLayoutBuilder.ReferencePoint.Minimum;
            Func<double> getReferencePointMax = () => _axisLayoutBuilder.ReferencePoint.Maximum;
            // IsReadOnly is bound as a method group, so each query returns the flag fixed at
            // construction.
            Func<bool> isReadOnly = IsReadOnly;
            return new SimpleNumericProperty<double>(getReferencePoint, setReferencePoint, getReferencePointMin, getReferencePointMax, isReadOnly, unitParameters);
        }

        private SimpleNumericProperty<double> InitializeElementLength(UnitParameters<double> unitParameters)
        {
            Func<double> getElementLength = () => _axisLayoutBuilder.ElementLength.Value;
            Action<double> setElementLength = elementLength =>
            {
                _axisLayoutBuilder.ElementLength.Value = elementLength;
                // These notifications come after the builder write, so listeners that re-read
                // these values get the builder's state after the change.
                _referencePoint.NotifyValuePropertyChanged();
                _totalAperture.NotifyValuePropertyChanged();
            };
            Func<double> getElementLengthMin = () => _axisLayoutBuilder.ElementLength.Minimum;
            Func<double> getElementLengthMax = () => _axisLayoutBuilder.ElementLength.Maximum;
            Func<bool> isReadOnly = IsReadOnly;
            return new SimpleNumericProperty<double>(getElementLength, setElementLength, getElementLengthMin, getElementLengthMax, isReadOnly, unitParameters);
        }

        private SimpleNumericProperty<int> InitializeElementQuantity()
        {
            Func<int> getElementQuantity = () => _axisLayoutBuilder.ElementQuantity.Value;
            Action<int> setElementQuantity = elementQuantity =>
            {
                _axisLayoutBuilder.ElementQuantity.Value = elementQuantity;
                _referencePoint.NotifyValuePropertyChanged();
                _totalAperture.NotifyValuePropertyChanged();
                // The owner's handler runs last, after both notifications; a null handler is
                // skipped.
                _elementQuantityChangeHandler?.Invoke();
            };
            Func<int> getNumberOfElementsMin = () => _axisLayoutBuilder.ElementQuantity.Minimum;
            Func<int> getNumberOfElementsMax = () => _axisLayoutBuilder.ElementQuantity.Maximum;
            Func<bool> isReadOnly = IsReadOnly;
            // Element quantity is a plain count, so UpdateUnitSystem does not touch it.
            return new SimpleNumericProperty<int>(getElementQuantity, setElementQuantity, getNumberOfElementsMin, getNumberOfElementsMax, isReadOnly, UnitType.None, 0, 1, new[] { 1, 10, 20 });
        }

        private bool IsReadOnly()
        {
            return _isReadOnly;
        }

        public void UpdateUnitSystem(UnitSystem unitSystem)
        {
            var standardDistance = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            // The same distance parameters go to all three distance properties, so they always
            // display in one unit system.
            _totalAperture.UpdateUnitParameters(standardDistance);
            _referencePoint.UpdateUnitParameters(standardDistance);
            _elementLength.UpdateUnitParameters(standardDistance);
        }

        public void ElementQuantityMaximumChanged()
        {
            // Only the maximum is re-announced; value and minimum listeners are not notified.
            _elementQuantity.NotifyMaximumPropertyChanged();
        }
    }
}
