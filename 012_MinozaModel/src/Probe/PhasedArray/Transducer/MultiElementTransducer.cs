/*
 * Exposes a phased array transducer builder as presentation properties whose getters, setters and
 * bounds are closures over the builder, so every read shows the builder's current state rather
 * than a copy. Two TransducerAxis objects wrap the primary and secondary axis builders, and each
 * reports element quantity edits through one private handler to an optional callback. When not
 * read-only, the builder's Changed event is forwarded as this object's Changed event. The class
 * also keeps a list of element wrappers that UpdateElements rebuilds. It computes indicator line
 * segments in millimetres from builder lengths, moves them with a transformation matrix and stores
 * them on a ProbeGeometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Geometry;
using Minoza.Model.Tool;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Probe.PhasedArray.Transducer
{
    public class MultiElementTransducer : IMultiElementTransducer
    {
        /// <summary>
        /// Each property wrapper is built once in the constructor and reads the builder through
        /// closures. Wrappers that have a setter also write the builder through closures.
        /// </summary>
        private readonly SimpleValueProperty<string> _serialNumber;
        private readonly SimpleNumericProperty<double> _inspectionFrequency;
        private readonly SimpleNumericProperty<double> _probeFrequency;
        private readonly SimpleNumericProperty<double> _elevation;
        private readonly SimpleNumericProperty<int> _totalElementQuantity;
        private readonly SimpleChoiceProperty<WiringAxis> _wiringAxis;
        private readonly SimpleNumericProperty<int> _firstElementNumber;

        /// <summary>
        /// The two axis wrappers are created after the scalar properties and have the same
        /// read-only flag and unit system as this transducer.
        /// </summary>
        private readonly TransducerAxis _primaryAxis;
        private readonly TransducerAxis _secondaryAxis;

        /// <summary>
        /// Non-null is enforced by the constructor, because every property closure and indicator
        /// method dereferences it.
        /// </summary>
        private readonly IPhasedArrayTransducerBuilder _phasedArrayTransducerBuilder;
        private readonly bool _isReadonly;

        /// <summary>
        /// These callbacks are optional and may be null; they are always invoked with ?. so a
        /// missing one is skipped.
        /// </summary>
        private readonly Action _onAxisElementQuantityChanged;
        private readonly Action _onFirstElementNumberChanged;

        public IValueProperty<string> SerialNumber
        {
            get { return _serialNumber; }
        }

        public INumericProperty<double> InspectionFrequency
        {
            get { return _inspectionFrequency; }
        }

        public INumericProperty<double> ProbeFrequency
        {
            get { return _probeFrequency; }
        }

        public ITransducerAxis PrimaryAxis
        {
            get { return _primaryAxis; }
        }

        public ITransducerAxis SecondaryAxis
        {
            get { return _secondaryAxis; }
        }

        public IChoiceProperty<WiringAxis> WiringAxis
        {
            get { return _wiringAxis; }
        }

        public INumericProperty<int> TotalElementQuantity
        {
            get { return _totalElementQuantity; }
        }

        /// <summary>
        /// This returns the live backing list. UpdateElements clears and refills that same list, so
        /// a caller holding this reference sees the new contents.
        /// </summary>
        public IReadOnlyList<ITransducerElement> Elements
        {
            get { return _elements; }
        }

        public INumericProperty<double> Elevation
        {
            get { return _elevation; }
        }

        public INumericProperty<int> FirstElementNumber
        {
            get { return _firstElementNumber; }
        }

        /// <summary>
        /// The handler receives the shape-changed flag that the builder's Changed event passes in.
        /// It is raised only through OnBuilderChanged, which is wired only when the instance is not
        /// read-only.
        /// </summary>
        public event ProbeChanged Changed;

        private readonly List<TransducerElement> _elements = new List<TransducerElement>();
        /// <summary>
        /// Builder lengths are multiplied by this factor for geometry. For example, an element
        /// length of 0.0006 becomes 0.6.
        /// </summary>
        private const double MeterToMillimeter = 1000.0;

        public MultiElementTransducer(IPhasedArrayTransducerBuilder phasedArrayTransducerBuilder,
                                      bool isReadOnly,
                                      UnitSystem unitSystem,
                                      Action onAxisElementQuantityChanged = null,
                                      Action onFirstElementNumberChanged = null)
        {
            // A null builder fails here before any property is created, instead of failing later
            // inside a lazily run closure.
            _phasedArrayTransducerBuilder = phasedArrayTransducerBuilder ?? throw new NullReferenceException("phasedArrayTransducerBuilder");
            _isReadonly = isReadOnly;
            _onAxisElementQuantityChanged = onAxisElementQuantityChanged;
            _onFirstElementNumberChanged = onFirstElementNumberChanged;

            // The closures capture this and read _phasedArrayTransducerBuilder when they are
            // called, so the order of these initialisations does not matter.
            _serialNumber = InitializeSerialNumber();
            _inspectionFrequency = InitializeFrequency();
            _probeFrequency = InitializeProbeFrequency();
            _totalElementQuantity = InitializeTotalElementQuantity();
            _wiringAxis = InitializeWiringAxis();
            _elevation = InitializeElevation(unitSystem);
            _firstElementNumber = InitializeFirstElementNumber();

            // Both axes receive the same private handler, so a quantity edit on either axis
            // reaches the one optional _onAxisElementQuantityChanged callback.
            _primaryAxis = new TransducerAxis(phasedArrayTransducerBuilder.PrimaryAxisBuilder, isReadOnly, unitSystem, OnAxisElementQuantityChanged);
            _secondaryAxis = new TransducerAxis(phasedArrayTransducerBuilder.SecondaryAxisBuilder, isReadOnly, unitSystem, OnAxisElementQuantityChanged);

            _probeFrequency.PropertyChanged += OnProbeFrequencyChanged;

            // In read-only mode the builder's Changed event is never subscribed, so edits made on
            // the builder elsewhere raise no Changed event from this object.
            if (!isReadOnly)
            {
                OnBuilderChanged(true);
                phasedArrayTransducerBuilder.Changed += OnBuilderChanged;
            }
        }

        /// <summary>
        /// A change to the probe frequency copies that value into the inspection frequency, whose
        /// setter writes the builder. Inspection frequency can still be set on its own afterwards,
        /// and it is overwritten again at the next probe frequency change.
        /// </summary>
        private void OnProbeFrequencyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            _inspectionFrequency.Value = _probeFrequency.Value;
        }

        private SimpleValueProperty<string> InitializeSerialNumber()
        {
            // A null setter and an always-true read-only flag make the serial number display-only.
            // It always shows the builder's user-defined identifier.
            return new SimpleValueProperty<string>(() => _phasedArrayTransducerBuilder.UserDefinedIdentifier.Value, null, () => true);
        }

        private SimpleNumericProperty<double> InitializeFrequency()
        {
            // Minimum and maximum are closures, so bounds that the builder recalculates are picked
            // up at each query instead of being fixed here.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayTransducerBuilder.InspectionFrequency.Value,
                freq => _phasedArrayTransducerBuilder.InspectionFrequency.Value = freq,
                () => _phasedArrayTransducerBuilder.InspectionFrequency.Minimum,
                () => _phasedArrayTransducerBuilder.InspectionFrequency.Maximum,
                IsReadonly,
                DefaultUnitParameters.GetStandardMegahertzParameters(2));
        }

        private SimpleNumericProperty<double> InitializeProbeFrequency()
        {
            return new SimpleNumericProperty<double>(
                () => _phasedArrayTransducerBuilder.ProbeFrequency.Value,
                freq => _phasedArrayTransducerBuilder.ProbeFrequency.Value = freq,
                () => _phasedArrayTransducerBuilder.ProbeFrequency.Minimum,
                () => _phasedArrayTransducerBuilder.ProbeFrequency.Maximum,
                IsReadonly,
                DefaultUnitParameters.GetStandardMegahertzParameters(2));
        }

        private SimpleNumericProperty<int> InitializeTotalElementQuantity()
        {
            // This property stays read-only even when the transducer is editable, because it has
            // no setter and its flag is always true. It only reports the builder's total.
            return new SimpleNumericProperty<int>(
                () => _phasedArrayTransducerBuilder.TotalElementQuantity.Value,
                null,
                () => _phasedArrayTransducerBuilder.TotalElementQuantity.Minimum,
                () => _phasedArrayTransducerBuilder.TotalElementQuantity.Maximum,
                () => true,
                UnitType.None, 0, 1, new[] { 1, 10, 20 });
        }

        private SimpleChoiceProperty<WiringAxis> InitializeWiringAxis()
        {
            // AvailableValues is copied into a new list at construction. Choices the builder adds
            // or removes later are therefore not offered.
            return new SimpleChoiceProperty<WiringAxis>(
                () => _phasedArrayTransducerBuilder.ElementsBuilder.WiringAxis.Value,
                value => _phasedArrayTransducerBuilder.ElementsBuilder.WiringAxis.Value = value,
                new List<WiringAxis>(_phasedArrayTransducerBuilder.ElementsBuilder.WiringAxis.AvailableValues),
                IsReadonly);
        }

        private SimpleNumericProperty<double> InitializeElevation(UnitSystem unitSystem)
        {
            // The distance unit parameters depend on the unit system passed at construction.
            // UpdateUnitSystem replaces them when the unit system changes.
            var standardDistance = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            return new SimpleNumericProperty<double>(
                () => _phasedArrayTransducerBuilder.Elevation.Value,
                elevation => _phasedArrayTransducerBuilder.Elevation.Value = elevation,
                () => _phasedArrayTransducerBuilder.Elevation.Minimum,
                () => _phasedArrayTransducerBuilder.Elevation.Maximum,
                IsReadonly,
                standardDistance);
        }

        private SimpleNumericProperty<int> InitializeFirstElementNumber()
        {
            return new SimpleNumericProperty<int>(
                () => _phasedArrayTransducerBuilder.FirstElementNumber.Value,
                elementNumber =>
                    {
                        // The builder is written before the callback runs, so the callback already
                        // sees the new first element number.
                        _phasedArrayTransducerBuilder.FirstElementNumber.Value = elementNumber;
                        _onFirstElementNumberChanged?.Invoke();
                    },
                () => _phasedArrayTransducerBuilder.FirstElementNumber.Minimum,
                () => _phasedArrayTransducerBuilder.FirstElementNumber.Maximum,
                IsReadonly,
                UnitType.None, 0, 1, new[] { 1 });
        }

        /// <summary>
        /// This is passed as a Func&lt;bool&gt; to the property wrappers. Because _isReadonly is
        /// fixed at construction, the answer never changes.
        /// </summary>
        private bool IsReadonly()
        {
            return _isReadonly;
        }

        /// <summary>
        /// Only distance-based properties are updated: elevation here, plus the axes' distance
        /// properties. Frequencies and counts keep their own unit parameters.
        /// </summary>
        public void UpdateUnitSystem(UnitSystem unitSystem)
        {
            var standardDistance = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            _elevation.UpdateUnitParameters(standardDistance);

            _primaryAxis.UpdateUnitSystem(unitSystem);
            _secondaryAxis.UpdateUnitSystem(unitSystem);
        }

        /// <summary>
        /// Select runs before Clear, so a null list throws and leaves the old elements in place. A
        /// null entry throws from the TransducerElement constructor during AddRange, after Clear
        /// has already removed the earlier elements.
        /// </summary>
        public void UpdateElements(IReadOnlyList<IPhasedArrayElement> businessElements)
        {
            var elements = from element in businessElements select new TransducerElement(element);
            _elements.Clear();
            _elements.AddRange(elements);
        }

        private void OnBuilderChanged(bool shapeChanged)
        {
            Changed?.Invoke(shapeChanged);
        }

        private void OnAxisElementQuantityChanged()
        {
            _onAxisElementQuantityChanged?.Invoke();
        }

        /// <summary>
        /// Value, minimum and maximum are all notified because all three come from the builder,
        /// which may have moved the bounds together with the value.
        /// </summary>
        internal void NotifyFirstElementChanged()
        {
            _firstElementNumber.NotifyValuePropertyChanged();
            _firstElementNumber.NotifyMinimumPropertyChanged();
            _firstElementNumber.NotifyMaximumPropertyChanged();
        }

        /// <summary>
        /// For an integrated wedge, the primary pitch indicator uses the secondary element length
        /// as its span and half the primary element length as its offset. It also sets a secondary
        /// pitch indicator, while the elevation and reference point indicators keep their earlier
        /// values. For other probe types, the span is the elevation and the offset is a fixed
        /// 0.0005, which is 0.5 mm after scaling.
        /// </summary>
        public void UpdateIndicators(TransformationMatrix matrix, ProbeType probeType, ProbeGeometry probeGeometry)
        {
            if (probeType == ProbeType.IntegratedWedge)
            {
                var primaryLength = _phasedArrayTransducerBuilder.SecondaryAxisBuilder.ElementLength.Value;
                var primaryOffsetInMeter = _phasedArrayTransducerBuilder.PrimaryAxisBuilder.ElementLength.Value / 2.0;
                UpdatePrimaryAxisPitchIndicator(matrix, primaryLength, probeGeometry, primaryOffsetInMeter);
                UpdateSecondaryAxisPitchIndicator(matrix, probeGeometry);
            }
            else
            {
                var elevation = _phasedArrayTransducerBuilder.Elevation.Value;
                UpdateElevationIndicator(matrix, elevation, probeGeometry);
                UpdatePrimaryAxisPitchIndicator(matrix, elevation, probeGeometry, 0.0005);
                UpdateRefPointIndicator(probeGeometry);
            }
        }

        private void UpdateElevationIndicator(TransformationMatrix matrix, double elevation, ProbeGeometry probeGeometry)
        {
            // The indicator is a segment parallel to y at x = minus one primary element length,
            // centred on zero. For example, elevation 0.01 and element length 0.0006 give a
            // segment from (-0.6, -5) to (-0.6, 5).
            var y = (elevation / 2.0) * MeterToMillimeter;
            var x = -(_phasedArrayTransducerBuilder.PrimaryAxisBuilder.ElementLength.Value * MeterToMillimeter);
            var lineSegment = new LineSegment3d(x, -y, 0.0, x, y, 0.0);
            lineSegment.Transform(matrix);
            probeGeometry.ElevationIndicator = lineSegment;
        }

        private void UpdatePrimaryAxisPitchIndicator(TransformationMatrix matrix, double elevationInMeter, ProbeGeometry probeGeometry, double offsetInMeter)
        {
            var axisBuilder = _phasedArrayTransducerBuilder.PrimaryAxisBuilder;

            // The segment is one pitch long (element length plus gap) and lies just below the
            // span, at minus half the span minus the offset. For example, span 0.01, length
            // 0.0006, gap 0.0001 and offset 0.0005 give (0, -5.5) to (0.7, -5.5).
            var y = (elevationInMeter / 2.0) * MeterToMillimeter;
            var x = (axisBuilder.ElementLength.Value + axisBuilder.ElementGap.Value) * MeterToMillimeter;

            // Offset by the ElementLength for flexible array
            var indicatorY = -y - (offsetInMeter * MeterToMillimeter);
            var indicatorX = 0 + x;

            var lineSegment = new LineSegment3d(0.0, indicatorY, 0.0, indicatorX, indicatorY, 0.0);
            lineSegment.Transform(matrix);
            probeGeometry.PrimaryPitchIndicator = lineSegment;
        }

        private void UpdateSecondaryAxisPitchIndicator(TransformationMatrix matrix, ProbeGeometry probeGeometry)
        {
            var primaryBuilder = _phasedArrayTransducerBuilder.PrimaryAxisBuilder;
            var secondaryBuilder = _phasedArrayTransducerBuilder.SecondaryAxisBuilder;
            var primaryLength = primaryBuilder.ElementLength.Value;
            var secondaryLength = secondaryBuilder.ElementLength.Value;
            // The segment is parallel to y at minus one primary element length. It covers one
            // secondary element length, starting at zero, or centred on zero when the secondary
            // axis has a single element. For example, secondary length 0.01 with quantity 1 gives
            // -5 to 5; with more elements it gives 0 to 10.
            var y = -primaryLength * MeterToMillimeter;
            var zero = secondaryBuilder.ElementQuantity.Value == 1 ? -secondaryLength * MeterToMillimeter / 2.0 : 0.0;
            var secondaryLengthZero = secondaryLength * MeterToMillimeter + zero;
            var lineSegment = new LineSegment3d(y, zero, 0.0, y, secondaryLengthZero, 0.0);
            lineSegment.Transform(matrix);
            probeGeometry.SecondaryPitchIndicator = lineSegment;
        }

        /// <summary>
        /// The notification is forwarded to both axes, so each raises its own maximum-changed
        /// notification for element quantity.
        /// </summary>
        public void ElementQuantityMaximumChanged()
        {
            _primaryAxis.ElementQuantityMaximumChanged();
            _secondaryAxis.ElementQuantityMaximumChanged();
        }

        private void UpdateRefPointIndicator(ProbeGeometry probeGeometry)
        {
            var refPoint = _phasedArrayTransducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value * MeterToMillimeter;
            // The segment runs along x from the origin to the primary axis reference point in
            // millimetres. Unlike the other indicators, it is not transformed by the matrix.
            var refPointIndicator = new LineSegment3d(0.0, 0.0, 0.0, refPoint, 0.0, 0.0);
            probeGeometry.RefPointDistanceIndicator = refPointIndicator;
        }
    }
}
