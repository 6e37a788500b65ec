/*
 * Exposes the settings of a phased-array wedge builder as bindable properties, and draws the
 * wedge's angle indicator. Each property wraps getter, setter, minimum and maximum delegates that
 * read and write the builder directly, so the builder holds the values and this class only
 * forwards them. Setting the angle, height, width or length tells the three offset properties that
 * their bounds and values may have moved, and setting the wedge part refreshes the part diameter.
 * Unless the model is read-only, construction subscribes the derived class's OnChanged to the
 * builder's Changed event. UpdateUnitSystem swaps display units, and derived classes call
 * UpdateAngleIndicator to put four line segments into the probe geometry.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Geometry;
using Minoza.Model.Tool;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    /// <summary>
    /// Base class for all multi element wedge view models.
    /// </summary>
    public abstract class MultiElementWedgeBase
    {
        /// <summary>
        /// Always read-only through this property, whatever _isReadOnly holds (see
        /// InitializeSerialNumber).
        /// </summary>
        private readonly SimpleValueProperty<string> _serialNumber;
        /// <summary>
        /// Each numeric property pulls its value and its minimum and maximum from the matching
        /// builder value on every read. Nothing is cached here, so a bound that the builder changes
        /// shows up on the next query.
        /// </summary>
        private readonly SimpleNumericProperty<double> _angle;
        private readonly SimpleNumericProperty<double> _velocity;
        private readonly SimpleNumericProperty<double> _height;
        private readonly SimpleNumericProperty<double> _primaryOffset;
        private readonly SimpleNumericProperty<double> _secondaryOffset;
        private readonly SimpleNumericProperty<double> _tertiaryOffset;
        private readonly SimpleNumericProperty<double> _length;
        private readonly SimpleNumericProperty<double> _width;
        private readonly SimpleNumericProperty<double> _partDiameter;
        private readonly SimpleChoiceProperty<WedgePartType> _wedgePart;
        /// <summary>
        /// Source and sink of every property value; the constructor rejects null, so it is never
        /// null afterwards.
        /// </summary>
        private readonly IPhasedArrayWedgeBuilderBase _phasedArrayWedgeBuilder;
        /// <summary>
        /// Fixed at construction; IsReadOnly hands it to every property except the serial number.
        /// </summary>
        private readonly bool _isReadOnly;

        /// <summary>
        /// Raised when the model has changed.
        /// </summary>
        public event ProbeChanged Changed;

        /// <summary>
        /// Gets the wedge serial number.
        /// </summary>
        public IValueProperty<string> SerialNumber
        {
            get { return _serialNumber; }
        }

        /// <summary>
        /// Gets the angle.
        /// </summary>
        public INumericProperty<double> Angle
        {
            get { return _angle; }
        }

        /// <summary>
        /// Gets the velocity.
        /// </summary>
        public INumericProperty<double> Velocity
        {
            get { return _velocity; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        public INumericProperty<double> Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        public INumericProperty<double> Width
        {
            get { return _width; }
        }

        /// <summary>
        /// Gets the primary offset.
        /// </summary>
        public INumericProperty<double> PrimaryOffset
        {
            get { return _primaryOffset; }
        }

        /// <summary>
        /// Gets the secondary offset.
        /// </summary>
        public INumericProperty<double> SecondaryOffset
        {
            get { return _secondaryOffset; }
        }

        /// <summary>
        /// Gets the tertiary offset.
        /// </summary>
        public INumericProperty<double> TertiaryOffset
        {
            get { return _tertiaryOffset; }
        }

        /// <summary>
        /// Gets the length.
        /// </summary>
        public INumericProperty<double> Length
        {
            get { return _length; }
        }

        /// <summary>
        /// Gets the diameter of the part.
        /// </summary>
        public INumericProperty<double> PartDiameter
        {
            get { return _partDiameter; }
        }

        /// <summary>
        /// Gets the wedge part.
        /// </summary>
        public IChoiceProperty<WedgePartType> WedgePart
        {
            get { return _wedgePart; }
        }

        /// <summary>
        /// Gets or sets the probe solids.
        /// </summary>
        public IProbeSolids ProbeSolids { get; protected set; }

        /// <summary>
        /// Called when the model has changed.
        /// </summary>
        /// <param name="shapeChanged">True if the wedge shape has changed, false if only other properties have changed.</param>
        protected abstract void OnChanged(bool shapeChanged);

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiElementWedgeBase"/> class.
        /// </summary>
        /// <param name="phasedArrayWedgeBuilder">The phased array wedge builder.</param>
        /// <param name="isReadOnly">Whether the model should be read-only.</param>
        /// <param name="unitSystem">The unit system.</param>
        protected MultiElementWedgeBase(IPhasedArrayWedgeBuilderBase phasedArrayWedgeBuilder, bool isReadOnly, UnitSystem unitSystem)
        {
            // Every property delegate dereferences the builder, so a null builder is rejected up
            // front rather than failing on first use.
            if (phasedArrayWedgeBuilder == null)
            {
                throw new ArgumentNullException("phasedArrayWedgeBuilder");
            }

            _phasedArrayWedgeBuilder = phasedArrayWedgeBuilder;
            _isReadOnly = isReadOnly;

            // One set of distance parameters is shared by the seven length-like properties;
            // velocity and angle get their own parameters below.
            var unitParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);

            // The angle and wedge-part setters refer to offset and diameter fields that are
            // assigned further down. This only works as long as no setter runs during
            // construction, because those fields are read when a setter runs, not when it is
            // built.
            _serialNumber = InitializeSerialNumber();
            _angle = InitializeAngle();
            _velocity = InitializeVelocity(unitSystem);
            _height = InitializeHeight(unitParameters);
            _width = InitializeWidth(unitParameters);
            _primaryOffset = InitializePrimaryOffset(unitParameters);
            _secondaryOffset = InitializeSecondaryOffset(unitParameters);
            _tertiaryOffset = InitializeTertiaryOffset(unitParameters);
            _length = InitializeLength(unitParameters);
            _wedgePart = InitializeWedgePart();
            _partDiameter = InitializePartDiameter(unitParameters);

            // A read-only model never subscribes, so OnChanged is not called for builder changes.
            // A subscribed instance stays reachable from the builder for as long as the builder
            // holds the handler.
            if (!isReadOnly && _phasedArrayWedgeBuilder != null)
            {
                _phasedArrayWedgeBuilder.Changed += OnChanged;
            }
        }

        /// <summary>
        /// Initializes the wedge part.
        /// </summary>
        /// <returns>ChoiceProperty</returns>
        private SimpleChoiceProperty<WedgePartType> InitializeWedgePart()
        {
            // The choice set is fixed at three part types (see GetAvailableWedgeParts).
            var choices = GetAvailableWedgeParts();
            return new SimpleChoiceProperty<WedgePartType>(
                () => _phasedArrayWedgeBuilder.WedgePart,
                value =>
                    {
                        _phasedArrayWedgeBuilder.WedgePart = value;
                        // Views re-read the part diameter after the part type is written to the
                        // builder, since the diameter is read from the builder on demand.
                        _partDiameter.NotifyValuePropertyChanged();
                    },
                choices,
                IsReadOnly);
        }

        /// <summary>
        /// Gets the available wedge parts.
        /// </summary>
        /// <returns>Available wedge parts</returns>
        private static IEnumerable<WedgePartType> GetAvailableWedgeParts()
        {
            // A new list is built on each call, and its order is the order in which the choices
            // are offered.
            return new List<WedgePartType>
                       {
                           WedgePartType.Flat,
                           WedgePartType.AxialOutsideDiameter,
                           WedgePartType.CircumferentialOutsideDiameter
                       };
        }

        /// <summary>
        /// Initializes the part diameter.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializePartDiameter(UnitParameters<double> unitParameters)
        {
            // No other property is notified when the diameter changes.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.PartDiameter.Value,
                value => _phasedArrayWedgeBuilder.PartDiameter.Value = value,
                () => _phasedArrayWedgeBuilder.PartDiameter.Minimum,
                () => _phasedArrayWedgeBuilder.PartDiameter.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the serial number.
        /// </summary>
        /// <returns>ValueProperty</returns>
        private SimpleValueProperty<string> InitializeSerialNumber()
        {
            Func<string> getter = () => _phasedArrayWedgeBuilder.UserDefinedIdentifier.Value;
            Action<string> setter = value => _phasedArrayWedgeBuilder.UserDefinedIdentifier.Value = value;
            // Ignores _isReadOnly, so the serial number can't be edited through this property in
            // any instance, even though a setter is supplied.
            Func<bool> isReadOnly = () => true;
            return new SimpleValueProperty<string>(getter, setter, isReadOnly);
        }

        /// <summary>
        /// Initializes the angle.
        /// </summary>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeAngle()
        {
            // Uses degree parameters that don't depend on the unit system, so UpdateUnitSystem
            // leaves the angle alone.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.Angle.Value,
                value =>
                    {
                        _phasedArrayWedgeBuilder.Angle.Value = value;
                        // The new angle can move the offset limits: the minimum of primary and
                        // secondary and the maximum of secondary and tertiary. Those bounds are
                        // announced first so that a listener re-reading a value already sees the
                        // refreshed range.
                        _primaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMaximumPropertyChanged();
                        _tertiaryOffset.NotifyMaximumPropertyChanged();

                        // The values are announced last, and all three, because each offset is
                        // read back from the builder rather than held here.
                        _primaryOffset.NotifyValuePropertyChanged();
                        _secondaryOffset.NotifyValuePropertyChanged();
                        _tertiaryOffset.NotifyValuePropertyChanged();
                    },
                () => _phasedArrayWedgeBuilder.Angle.Minimum,
                () => _phasedArrayWedgeBuilder.Angle.Maximum,
                IsReadOnly,
                DefaultUnitParameters.GetStandardDegreeParameters(2));
        }

        /// <summary>
        /// Initializes the velocity.
        /// </summary>
        /// <param name="unitSystem">The unit system.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeVelocity(UnitSystem unitSystem)
        {
            // The velocity setter notifies nothing else; only the units depend on the unit system.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.Velocity.Value,
                value => _phasedArrayWedgeBuilder.Velocity.Value = value,
                () => _phasedArrayWedgeBuilder.Velocity.Minimum,
                () => _phasedArrayWedgeBuilder.Velocity.Maximum,
                IsReadOnly,
                DefaultUnitParameters.GetStandardVelocityParameters(unitSystem));
        }

        /// <summary>
        /// Initializes the height.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeHeight(UnitParameters<double> unitParameters)
        {
            // Same notification sequence as the angle setter: offset bounds first, then all three
            // offset values.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.Height.Value,
                value =>
                    {
                        _phasedArrayWedgeBuilder.Height.Value = value;
                        _primaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMaximumPropertyChanged();
                        _tertiaryOffset.NotifyMaximumPropertyChanged();

                        _primaryOffset.NotifyValuePropertyChanged();
                        _secondaryOffset.NotifyValuePropertyChanged();
                        _tertiaryOffset.NotifyValuePropertyChanged();
                    },
                () => _phasedArrayWedgeBuilder.Height.Minimum,
                () => _phasedArrayWedgeBuilder.Height.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the width.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeWidth(UnitParameters<double> unitParameters)
        {
            // Width changes trigger the same offset bound and value notifications as angle and
            // height.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.Width.Value,
                value =>
                    {
                        _phasedArrayWedgeBuilder.Width.Value = value;
                        _primaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMaximumPropertyChanged();
                        _tertiaryOffset.NotifyMaximumPropertyChanged();

                        _primaryOffset.NotifyValuePropertyChanged();
                        _secondaryOffset.NotifyValuePropertyChanged();
                        _tertiaryOffset.NotifyValuePropertyChanged();
                    },
                () => _phasedArrayWedgeBuilder.Width.Minimum,
                () => _phasedArrayWedgeBuilder.Width.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the primary offset.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializePrimaryOffset(UnitParameters<double> unitParameters)
        {
            // The offset setters write only to the builder and notify no other property, unlike
            // the angle, height, width and length setters.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value,
                value => _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Value = value,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Minimum,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Primary.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the secondary offset.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeSecondaryOffset(UnitParameters<double> unitParameters)
        {
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Value,
                value => _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Value = value,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Minimum,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Secondary.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the tertiary offset.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeTertiaryOffset(UnitParameters<double> unitParameters)
        {
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value,
                value => _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Value = value,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Minimum,
                () => _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Initializes the length.
        /// </summary>
        /// <param name="unitParameters">The unit parameters.</param>
        /// <returns>NumericProperty</returns>
        private SimpleNumericProperty<double> InitializeLength(UnitParameters<double> unitParameters)
        {
            // The length setter repeats the offset notification order used by the angle, height
            // and width setters.
            return new SimpleNumericProperty<double>(
                () => _phasedArrayWedgeBuilder.Length.Value,
                value =>
                    {
                        _phasedArrayWedgeBuilder.Length.Value = value;
                        _primaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMinimumPropertyChanged();
                        _secondaryOffset.NotifyMaximumPropertyChanged();
                        _tertiaryOffset.NotifyMaximumPropertyChanged();

                        _primaryOffset.NotifyValuePropertyChanged();
                        _secondaryOffset.NotifyValuePropertyChanged();
                        _tertiaryOffset.NotifyValuePropertyChanged();
                    },
                () => _phasedArrayWedgeBuilder.Length.Minimum,
                () => _phasedArrayWedgeBuilder.Length.Maximum,
                IsReadOnly,
                unitParameters);
        }

        /// <summary>
        /// Determines whether this instance is read only or not.
        /// </summary>
        /// <returns>True if read only, false otherwise.</returns>
        private bool IsReadOnly()
        {
            // Passed as a method group to each property, so it is evaluated on query, but the
            // result never changes after construction.
            return _isReadOnly;
        }

        /// <summary>
        /// Invoke changed.
        /// </summary>
        /// <param name="shapeChanged">True if the wedge shape has changed, false if only other properties have changed.</param>
        protected void InvokeChanged(bool shapeChanged)
        {
            // When nothing is subscribed this does nothing; otherwise shapeChanged is passed
            // through unchanged.
            if (Changed != null)
            {
                Changed(shapeChanged);
            }
        }

        /// <summary>
        /// Updates the unit system.
        /// </summary>
        /// <param name="unitSystem">The unit system.</param>
        public virtual void UpdateUnitSystem(UnitSystem unitSystem)
        {
            // Only the distance and velocity properties change units. The angle, serial number and
            // wedge part keep theirs, so an override should call this base to keep these seven
            // properties in step.
            var distanceUnitParameters = DefaultUnitParameters.GetStandardDistanceParameters(unitSystem);
            
            _height.UpdateUnitParameters(distanceUnitParameters);
            _primaryOffset.UpdateUnitParameters(distanceUnitParameters);
            _secondaryOffset.UpdateUnitParameters(distanceUnitParameters);
            _tertiaryOffset.UpdateUnitParameters(distanceUnitParameters);
            _length.UpdateUnitParameters(distanceUnitParameters);
            _width.UpdateUnitParameters(distanceUnitParameters);
            _partDiameter.UpdateUnitParameters(distanceUnitParameters);

            var velocityUnitParameters = DefaultUnitParameters.GetStandardVelocityParameters(unitSystem);
            _velocity.UpdateUnitParameters(velocityUnitParameters);
        }

        /// <summary>
        /// Updates the angle indicator.
        /// </summary>
        /// <param name="probeGeometry">The probe geometry.</param>
        /// <param name="matrix">The transformation matrix.</param>
        protected void UpdateAngleIndicator(ProbeGeometry probeGeometry, TransformationMatrix matrix)
        {
            // The offsets and the angle, length and height values are read at call time, so the
            // indicator reflects the builder as it is now.
            var primaryOffset = _phasedArrayWedgeBuilder.OffsetBuilder.Primary;
            var secondaryOffset = _phasedArrayWedgeBuilder.OffsetBuilder.Secondary;
            var tertiaryOffset = _phasedArrayWedgeBuilder.OffsetBuilder.Tertiary;

            // set the angle indicator properties
            var angleTangent = Math.Tan(BaseUtil.Net.Math.AngleConversion.ConvertDegreesToRadians(_phasedArrayWedgeBuilder.Angle.Value));

            // The tertiary offset is negated into Z. Only X and Z feed the math below.
            var angleIndicatorPoint = new Point3d(primaryOffset.Value, secondaryOffset.Value, -tertiaryOffset.Value);
            // Takes the tertiary depth and subtracts the rise, over the length left beyond the
            // primary offset, at the wedge angle's tangent. For example, angle 45° (tangent 1),
            // offsets 0.01, 0 and 0.02, length 0.05 and height 0.04 give 0.02 − (0.05 − 0.01)·1 =
            // −0.02.
            var angleIndicatorProjectedPhysicalZ = Math.Abs(angleIndicatorPoint.Z) - (_phasedArrayWedgeBuilder.Length.Value - Math.Abs(angleIndicatorPoint.X)) * angleTangent;
            // Takes the primary offset and subtracts the run for the height left above the
            // tertiary depth. In the example that is 0.01 − (0.04 − 0.02)/1 = −0.01. A zero angle
            // makes the tangent 0, so in double arithmetic this division gives an infinite or NaN
            // value rather than throwing.
            var angleIndicatorProjectedPhysicalX = Math.Abs(angleIndicatorPoint.X) - (_phasedArrayWedgeBuilder.Height.Value - Math.Abs(angleIndicatorPoint.Z)) / angleTangent;

            // Values are scaled by 1000 from here on. In the example the projected Z becomes −20.
            var angleIndicatorPointZInDisplayUnitsZ = angleIndicatorProjectedPhysicalZ * 1000;

            // The midpoint between the scaled height and the projected Z: (40 + −20)/2 = 10 in the
            // example.
            var angleIndicatorZInDisplayUnitsZ = (_phasedArrayWedgeBuilder.Height.Value * 1000 + angleIndicatorPointZInDisplayUnitsZ) / 2;
            // Halfway again, between that midpoint and the projected Z: (10 + −20)/2 = −5 in the
            // example.
            var angleIndicatorZInDisplayUnitsX = (angleIndicatorZInDisplayUnitsZ + angleIndicatorPointZInDisplayUnitsZ) / 2;

            // Every segment starts or ends relative to the scaled negative length, −50 in the
            // example.
            var angleIndicatorPointXInDisplayUnitsX = -_phasedArrayWedgeBuilder.Length.Value * 1000;
            // The midpoint between −length and the scaled projected X: −50 + (50 − (−10))/2 = −20
            // in the example.
            var angleIndicatorPointXInDisplayUnitsZ = angleIndicatorPointXInDisplayUnitsX + (-angleIndicatorPointXInDisplayUnitsX - angleIndicatorProjectedPhysicalX * 1000) / 2;

            // A quarter of the way from −length toward the projected X: −50 + 60/4 = −35 in the
            // example.
            var angleIndicatorXInDisplayUnitsX = angleIndicatorPointXInDisplayUnitsX + (-angleIndicatorPointXInDisplayUnitsX - angleIndicatorProjectedPhysicalX * 1000) / 4;

            // The first coordinate of each point is an X value and the second a Z value; the third
            // is 0, so all four segments lie in one plane until the matrix maps them. The example
            // gives (−50, −20) to (−35, −5), a slope of 1 that matches the 45° tangent.
            var angleIndicator = new LineSegment3d(angleIndicatorPointXInDisplayUnitsX, angleIndicatorPointZInDisplayUnitsZ, 0, angleIndicatorXInDisplayUnitsX, angleIndicatorZInDisplayUnitsX, 0);
            // Each segment is transformed in place before it goes into the list, so the geometry
            // receives transformed coordinates.
            angleIndicator.Transform(matrix);
            // A horizontal line at the projected Z under the first segment, (−50, −20) to (−35,
            // −20) in the example.
            var angleIndicatorPointExtraLine = new LineSegment3d(angleIndicatorPointXInDisplayUnitsX, angleIndicatorPointZInDisplayUnitsZ, 0, angleIndicatorXInDisplayUnitsX, angleIndicatorPointZInDisplayUnitsZ, 0);
            angleIndicatorPointExtraLine.Transform(matrix);
            // Continues from the end of the first segment to the quarter-height midpoint: (−35,
            // −5) to (−20, 10) in the example.
            var probeOffsetDistanceAngleIndicator = new LineSegment3d(angleIndicatorXInDisplayUnitsX, angleIndicatorZInDisplayUnitsX, 0, angleIndicatorPointXInDisplayUnitsZ, angleIndicatorZInDisplayUnitsZ, 0);
            probeOffsetDistanceAngleIndicator.Transform(matrix);
            // Its horizontal counterpart at the projected Z: (−35, −20) to (−20, −20) in the
            // example.
            var probeOffsetDistanceAngleIndicatorExtraLine = new LineSegment3d(angleIndicatorXInDisplayUnitsX, angleIndicatorPointZInDisplayUnitsZ, 0, angleIndicatorPointXInDisplayUnitsZ, angleIndicatorPointZInDisplayUnitsZ, 0);
            probeOffsetDistanceAngleIndicatorExtraLine.Transform(matrix);
            var angleIndicatorSet = new List<IReadonlyLineSegment3d> { angleIndicator, angleIndicatorPointExtraLine, probeOffsetDistanceAngleIndicator, probeOffsetDistanceAngleIndicatorExtraLine };
            // The four segments replace the geometry's indicator set in the order listed.
            probeGeometry.AngleIndicator = angleIndicatorSet;
        }
    }
}
