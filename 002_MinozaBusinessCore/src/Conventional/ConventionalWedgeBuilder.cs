using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Conventional
{
    /// <summary>
    /// This is the internal implementation of a builder capable of constructing a <see cref="ConventionalWedge" />.
    /// Use this class to create an instance of a <see cref="ConventionalWedge" /> and access all editable data associated with it.
    /// You can only create one instance of a <see cref="ConventionalWedge" /> at a time.
    /// </summary>
    internal class ConventionalWedgeBuilder : IConventionalWedgeBuilder
    {
        /// <summary>
        /// Velocity in stainless steel caps the wedge velocity in UpdateMaximumWedgeVelocity for
        /// either wave type, so the ratio used in UpdateWedgeAngle stays at or below 1 and Asin
        /// stays defined.
        /// </summary>
        private const double LongitudinalWaveVelocityInStainlessSteel = 5890.0;         // The value here is in meter per second.
        private const double MaximumAngle = 89.9;                                       // In degree
        private const double MaximumRefractedAngleForUnknownWedge = 89.0;               // In degree
        /// <summary>
        /// Length, width, height and inset round to one micrometre; UpdateMinimumPrimaryOffset also
        /// treats any length below this step as no length.
        /// </summary>
        private const double SizeResolution = 0.000001;                                 // The value here is in meter.
        /// <summary>
        /// Upper bound for Delay in seconds (1 ms), and the fixed delay used in
        /// ComputeMaximumWedgeAngle.
        /// </summary>
        private const double DefaultMaximumWedgeDelay = 0.001;
        /// <summary>
        /// Length and width each become 1.618 times the height when there is neither a previous
        /// height nor an initial ratio, e.g. a height of 10 mm gives 16.18 mm for both.
        /// </summary>
        private const double GoldenRatio = 1.618;

        /// <summary>
        /// Turned off during Initialize so the value callbacks do not recompute geometry from a
        /// half-loaded wedge.
        /// </summary>
        private bool _canUpdateGeometry;
        /// <summary>
        /// Turned off while several values change together so that listeners get one Changed event
        /// at the end instead of one per value.
        /// </summary>
        private bool _canRaiseChanged;
        private double _initialLengthToHeightRatio;
        private double _initialWidthToHeightRatio;
        /// <summary>
        /// Distance sound travels through the wedge during the delay (velocity times delay), kept
        /// so a velocity change can recompute the delay and keep the same travel.
        /// </summary>
        private double _wedgeTravel;

        internal const double RexoliteVelocity = 2330.0;

        /// <summary>
        /// This event is raised when any of the probe's data is modified. You can then rebuild the <see cref="ConventionalWedge" /> using the <see cref="BuildResult()" /> method.
        /// </summary>
        public event ProbeChanged Changed;

        /// <summary>Gives access to the wedge's model name (e.g. OFB-1-N0L-0.5-IHC)</summary>
        internal BaseUtil.Net.Value.ObservableValue<string> Model { get; }
        /// <summary>Gives access to the wedge's serie (e.g. ReUsable)</summary>
        /// <remarks>If both the serie and the model are the default value, this means the wedge type is unknown.</remarks>
        internal ObservableValue<string> Serie { get; }
        /// <summary>
        /// Gives access to the wedge user-defined identifier.
        /// If it's an empty string, it means the wedge is not a custom wedge.
        /// If it's an editable identifier (predefined), it means the wedge is not a custom wedge.
        /// If it's not an editable identifier, it means the probe was built from a hand-made data file, thus is a custom wedge.
        /// In other words, if this property is not empty, it's considered a custom wedge (fully editable).
        /// </summary>
        internal ObservableValue<string> UserDefinedIdentifier { get; }
        /// <summary>Gives access to the refracted angle between the probe's surface and the target component.</summary>
        internal BoundedValue<double> Angle { get; }
        /// <summary>Gives access to the angle between the normal axis of the probe and the contour surface of the probe.</summary>
        internal BoundedValue<double> WedgeAngle { get; }
        /// <summary>Gives access to the wedge velocity.</summary>
        internal BoundedValue<double> Velocity { get; }
        /// <summary>Gives access to the probe delay (90% of go/back).</summary>
        internal BoundedValue<double> Delay { get; }
        /// <summary>Gives access to the wedge's wave type.</summary>
        internal ChoiceValue<WaveType> WaveType { get; }
        /// <summary>Gives access to the probe length (X axis).</summary>
        internal BoundedValue<double> Length { get; }
        /// <summary>Gives access to the probe width (Y axis).</summary>
        internal BoundedValue<double> Width { get; }
        /// <summary>Gives access to the probe height (Z axis).</summary>
        internal BoundedValue<double> Height { get; }
        /// <summary>Gives access to the probe inset (usually Z = 0 for normal incidence).</summary>
        internal BoundedValue<double> Inset { get; }
        /// <summary>Gives access to the builder responsible for the wedge offset</summary>
        internal ConventionalWedgeOffsetBuilder OffsetBuilder { get; }

        IConventionalWedgeOffsetBuilder IConventionalWedgeBuilder.OffsetBuilder => OffsetBuilder;
        IObservableValue<string> IConventionalWedgeBuilder.Model => Model;
        IObservableValue<string> IConventionalWedgeBuilder.Serie => Serie;
        IObservableValue<string> IConventionalWedgeBuilder.UserDefinedIdentifier => UserDefinedIdentifier;
        IBoundedValue<double> IConventionalWedgeBuilder.Angle => Angle;
        IBoundedValue<double> IConventionalWedgeBuilder.WedgeAngle => WedgeAngle;
        IBoundedValue<double> IConventionalWedgeBuilder.Velocity => Velocity;
        IBoundedValue<double> IConventionalWedgeBuilder.Delay => Delay;
        IChoiceValue<WaveType> IConventionalWedgeBuilder.WaveType => WaveType;
        IBoundedValue<double> IConventionalWedgeBuilder.Length => Length;
        IBoundedValue<double> IConventionalWedgeBuilder.Width => Width;
        IBoundedValue<double> IConventionalWedgeBuilder.Height => Height;
        IBoundedValue<double> IConventionalWedgeBuilder.Inset => Inset;

        /// <summary>
        /// Instantiates a new builder capable of constructing a <see cref="ConventionalWedge" />.
        /// Use this class to create an instance of a <see cref="ConventionalWedge" /> and access all editable data associated with it.
        /// </summary>
        public ConventionalWedgeBuilder()
        {
            // Both flags start on so edits made after construction update the geometry and notify
            // listeners at once.
            _canUpdateGeometry = true;
            _canRaiseChanged = true;

            ObservableValueBuilder<string> stringValueBuilder = new ObservableValueBuilder<string>(".ctor");
            Model = stringValueBuilder.Reset()
                .SetValue("Unknown")
                .BuildResult("ConventionalWedgeBuilder.Model");
            Serie = stringValueBuilder.Reset()
                .SetValue("Default")
                .BuildResult("ConventionalWedgeBuilder.Serie");
            UserDefinedIdentifier = stringValueBuilder.Reset()
                .SetValue("")
                .BuildResult("ConventionalWedgeBuilder.UserDefinedIdentifier");

            OffsetBuilder = new ConventionalWedgeOffsetBuilder();

            BoundedValueBuilder<double> builder = new BoundedValueBuilder<double>(".ctor");
            Angle = builder.Reset()
                .SetFullBoundary(0.0, MaximumAngle)
                .SetValue(0.0)
                .SetCallback(UpdateWedgeAngleIfNeeded)
                .SetFixedResolution(0.1)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Degree)
                .BuildResult("ConventionalWedgeBuilder.Angle");
            WedgeAngle = builder.Reset()
                .SetFullBoundary(0.0, MaximumAngle)
                .SetValue(0.0)
                .SetFixedResolution(0.1)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Degree)
                .SetCallback(WedgeAngleChanged)
                .BuildResult("ConventionalWedgeBuilder.WedgeAngle");
            Velocity = builder.Reset()
                .SetFullBoundary(25.0, 10000.0)
                .SetValue(25.0)
                .SetCallback(OnVelocityChanged)
                .SetFixedResolution(0.1)
                .SetReadOnly(false)
                .SetUnitType(UnitType.MeterPerSecond)
                .BuildResult("ConventionalWedgeBuilder.Velocity");
            Delay = builder.Reset()
                .SetFullBoundary(0.0, DefaultMaximumWedgeDelay)
                .SetValue(0.0)
                .SetCallback(UpdateDimensions)
                .SetFixedResolution(0.000000001)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Second)
                .BuildResult("ConventionalWedgeBuilder.Delay");
            WaveType = new ChoiceValueBuilder<WaveType>(".ctor")
                .SetValue(Minoza.Model.UltrasoundTechnology.WaveType.Shear)
                .SetCallback(WaveTypeChanged)
                .SetReadOnly(false)
                .SetAvailableItemsLocal(new List<WaveType> { Minoza.Model.UltrasoundTechnology.WaveType.Shear, Minoza.Model.UltrasoundTechnology.WaveType.Longitudinal })
                .BuildResult("ConventionalWedgeBuilder.WaveType");

            Length = builder.Reset()
                .SetMinimumBoundary(0.0)
                .SetValue(0.0)
                .SetFixedResolution(SizeResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeBuilder.Length");
            Width = builder.Reset()
                .SetMinimumBoundary(0.0)
                .SetValue(0.0)
                .SetFixedResolution(SizeResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeBuilder.Width");
            Height = builder.Reset()
                .SetMinimumBoundary(0.0)
                .SetValue(0.0)
                .SetFixedResolution(SizeResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeBuilder.Height");
            Inset = builder.Reset()
                .SetMinimumBoundary(0.0)
                .SetValue(0.0)
                .SetFixedResolution(SizeResolution)
                .SetReadOnly(false)
                .SetUnitType(UnitType.Meter)
                .BuildResult("ConventionalWedgeBuilder.Inset");

            // Sets the name fields to the unknown, non-custom state, so a new builder counts as an
            // editable wedge.
            Reset();

            // Subscribed after Reset, so resetting the offsets during construction raises nothing
            // through this builder.
            OffsetBuilder.Changed += OnOffsetBuilderChanged;
        }

        /// <summary>
        /// Also known as the "factory default" of the current wedge
        /// </summary>
        public void Reset()
        {
            Model.Value = "Unknown";
            Serie.Value = "Default";
            UserDefinedIdentifier.Value = string.Empty;
            
            OffsetBuilder.Reset();
        }
        
        /// <summary>
        /// Initializes the wedge with an existing one.
        /// </summary>
        /// <param name="conventionalWedge">The existing wedge from which information will be used to populate the builder.</param>
        public void Initialize(IConventionalWedge conventionalWedge)
        {
            if (conventionalWedge == null)
            {
                throw new ArgumentNullException(nameof(conventionalWedge));
            }

            // Values are copied in with their callbacks muted; otherwise each assignment would
            // rescale the dimensions loaded just before it.
            _canUpdateGeometry = false;
            _canRaiseChanged = false;

            Model.Value = conventionalWedge.Model;
            Serie.Value = conventionalWedge.Serie;
            UserDefinedIdentifier.Value = conventionalWedge.UserDefinedIdentifier;
            OffsetBuilder.Initialize(conventionalWedge.Offset);
            Angle.Value = conventionalWedge.Angle;
            WedgeAngle.Value = conventionalWedge.WedgeAngle;
            Length.Value = conventionalWedge.Length;
            Width.Value = conventionalWedge.Width;
            Height.Value = conventionalWedge.Height;
            Inset.Value = conventionalWedge.Inset;
            Velocity.Value = conventionalWedge.Velocity;
            Delay.Value = conventionalWedge.Delay;
            WaveType.Value = conventionalWedge.WaveType;

            // The following is required to compute the wedge ratio (length to height ratio and width to height ratio) later on.
            // At this point, the height is valid and the _wedge ratios have not been calculated yet, since _canUpdateGeometry = false
            if (Height.Value > 0.0)
            {
                _initialLengthToHeightRatio = Length.Value / Height.Value;
                _initialWidthToHeightRatio = Width.Value / Height.Value;
            }

            _canUpdateGeometry = true;
            // The maximum velocity is raised before the geometry is recomputed, because
            // UpdateWedgeAngle divides by it.
            UpdateMaximumWedgeVelocity();

            // Passes the loaded delay again to force one geometry pass now that updates are back
            // on.
            UpdateDimensions(Delay.Value, 0.0);   // previous value not required since the _wedge ratios are already set
            SetMaximumRefractedAngle();

            _canRaiseChanged = true;
            // Notifications are turned back on before this single shape change is raised for the
            // whole load.
            RaiseChanged(true);
        }

        /// <summary>
        /// Builds the result. The <see cref="ConventionalWedge" /> that will be returned represents the current values of the builder's editable values. If you want to build another <see cref="ConventionalWedge" /> after modifying the values, you will need to call this method again and the <see cref="ConventionalWedge" /> you will receive back will have its new values set.
        /// </summary>
        /// <returns>The built result.</returns>
        public ConventionalWedge BuildResult()
        {
            return BuildResult(false);
        }

        /// <summary>
        /// Builds the result. The <see cref="ConventionalWedge" /> that will be returned represents the current values of the builder's editable values. If you want to build another <see cref="ConventionalWedge" /> after modifying the values, you will need to call this method again and the <see cref="ConventionalWedge" /> you will receive back will have its new values set.
        /// </summary>
        /// <param name="isCenteredAtZero">Indicates whether the probe is centered at zero.</param>
        /// <returns>The built result.</returns>
        public ConventionalWedge BuildResult(bool isCenteredAtZero)
        {
            ConventionalWedgeOffset offset = OffsetBuilder.BuildResult();
            ConventionalWedge conventionalWedge = new ConventionalWedge
            {
                Model = Model.Value,
                Serie = Serie.Value,
                UserDefinedIdentifier = UserDefinedIdentifier.Value,
                Offset = offset,
                Angle = Angle.Value,
                WedgeAngle = WedgeAngle.Value,
                Length = Length.Value,
                Width = Width.Value,
                Height = Height.Value,
                Inset = Inset.Value,
                Velocity = Velocity.Value,
                Delay = Delay.Value,
                WaveType = WaveType.Value,
                IsCenteredAtZero = isCenteredAtZero
            };

            // The contours are built by the generator from the finished wedge and offset, so a new
            // result is needed after every edit.
            WedgeShapeGenerator generator = new WedgeShapeGenerator(conventionalWedge, offset);
            conventionalWedge.Shape = new TransformableSolid(generator.GenerateSolid, GeometryUtils.CreateWedgeTransformationMatrix);
            conventionalWedge.SideContour = new TransformableContour(generator.GenerateSideContour, GeometryUtils.CreateWedgeTransformationMatrix);
            conventionalWedge.TopContour = new TransformableContour(generator.GenerateTopContour, GeometryUtils.CreateWedgeTransformationMatrix);
            conventionalWedge.EndContour = new TransformableContour(generator.GenerateEndContour, GeometryUtils.CreateWedgeTransformationMatrix);

            return conventionalWedge;
        }

        /// <summary>
        /// Determines whether the specified wedge is valid.
        /// </summary>
        /// <param name="wedge">The wedge to validate.</param>
        /// <param name="primaryOffsetOverridenMaximum"></param>
        /// <returns>
        /// <c>true</c> if the wedge is valid, <c>false</c> otherwise.
        /// </returns>
        public static bool IsValid(IConventionalWedge wedge, double primaryOffsetOverridenMaximum)
        {
            // A null wedge counts as invalid instead of throwing; only the offsets are checked
            // further.
            if (wedge == null)
            {
                return false;
            }

            return ConventionalWedgeOffsetBuilder.IsValid(wedge.Offset, primaryOffsetOverridenMaximum);
        }

        private void RaiseChanged(bool shapeChanged)
        {
            if (_canRaiseChanged)
            {
                Changed?.Invoke(shapeChanged);
            }
        }

        /// <summary>
        /// Height = inset + velocity x delay + |primary| x sin(wedge angle), e.g. inset 2 mm, 2330
        /// m/s x 5 us = 11.65 mm, no angle term gives 13.65 mm.
        /// </summary>
        private void UpdateDimensions(double newDelayValue, double previousValue)
        {
            if (!_canUpdateGeometry)
            {
                return;
            }

            // Only unknown or custom wedges get derived geometry; for others only the event is
            // raised.
            if (IsEditableWedge())
            {
                // A delay of zero clears every dimension, because there is no sound path to size
                // the wedge from.
                if (newDelayValue > 0.0)
                {
                    double wedgeAngleInRadians = AngleConversion.ConvertDegreesToRadians(WedgeAngle.Value);
                    double primaryOffsetInMeter = Math.Abs(OffsetBuilder.Primary.Value);
                    _wedgeTravel = Velocity.Value * newDelayValue;

                    double offset = Inset.Value + _wedgeTravel;
                    double previousHeight = Height.Value;
                    Height.Value = offset + (primaryOffsetInMeter * Math.Sin(wedgeAngleInRadians));

                    // Order matters here: the length depends on the new height, and the angle
                    // limit and the offset minimum both depend on that length.
                    UpdateLengthAndWidth(previousHeight);
                    UpdateMaximumWedgeAngle();
                    UpdateMinimumPrimaryOffset();
                    SetPrimaryOffsetToMiddleIfNeeded(previousHeight);
                }
                else
                {
                    SetDimensionsToZero();
                }
            }

            RaiseChanged(true);
        }

        private void SetPrimaryOffsetToMiddleIfNeeded(double previousHeightValue)
        {
            // A height near zero means the wedge had no size before, so the primary offset is
            // centred at minus half the new length.
            if (previousHeightValue < double.Epsilon)
            {
                OffsetBuilder.SetPrimaryOffsetWithoutRaisingChange(-Length.Value / 2.0);
            }
        }

        private void SetDimensionsToZero()
        {
            Height.Value = 0.0;
            Length.Value = 0.0;
            Width.Value = 0.0;
            WedgeAngle.Value = 0.0;
            Angle.Value = 0.0;
            UpdateMinimumPrimaryOffset();
            OffsetBuilder.SetPrimaryOffsetWithoutRaisingChange(ConventionalWedgeOffset.DefaultPrimaryOffsetInMeter);
        }

        private void UpdateMinimumPrimaryOffset()
        {
            // The primary offset may go down to minus the wedge length, so the probe stays over
            // the wedge; with no length it falls back to the default.
            OffsetBuilder.Primary.Minimum = Length.Value < SizeResolution ? ConventionalWedgeOffset.DefaultPrimaryOffsetInMeter : -Length.Value;
        }

        private void UpdateLengthAndWidth(double previousHeightValue)
        {
            // With a previous height, length and width scale with the height so the proportions
            // are kept, e.g. a height going from 10 to 20 mm doubles both.
            if (previousHeightValue > 0.0)
            {
                double scale = Height.Value / previousHeightValue;
                Length.Value = scale * Length.Value;
                Width.Value = scale * Width.Value;
            }
            else
            {
                Length.Value = _initialLengthToHeightRatio > 0.0 ?
                    _initialLengthToHeightRatio * Height.Value :
                    GoldenRatio * Height.Value;

                Width.Value = _initialWidthToHeightRatio > 0.0 ?
                    _initialWidthToHeightRatio * Height.Value :
                    GoldenRatio * Height.Value;
            }
        }

        private void UpdateWedgeAngleIfNeeded(double value, double previousValue)
        {
            if (!_canUpdateGeometry)
            {
                return;
            }

            if (IsEditableWedge())
            {
                UpdateWedgeAngle();
            }

            RaiseChanged(true);
        }

        private void OnVelocityChanged(double newVelocity, double previousValue)
        {
            if (!_canUpdateGeometry)
            {
                return;
            }

            if (IsEditableWedge())
            {
                _canRaiseChanged = false;
                // The delay is set with events muted, so its UpdateDimensions callback raises
                // nothing; one event follows after the wedge angle is updated.
                Delay.Value = _wedgeTravel / newVelocity;
                UpdateWedgeAngle();
                _canRaiseChanged = true;
                RaiseChanged(true);
            }
            else
            {
                RaiseChanged(false);
            }
        }

        /// <summary>
        /// Snell's law against the maximum velocity: sin(wedge) = (v / vmax) x sin(refracted), e.g.
        /// 2330/5890 x sin 45 deg gives about 16.2 deg.
        /// </summary>
        private void UpdateWedgeAngle()
        {
            double maximumVelocity = Velocity.Maximum;
            double velocityRatio = Velocity.Value / maximumVelocity;
            double angleInRadians = AngleConversion.ConvertDegreesToRadians(Angle.Value);
            double wedgeAngleInRadians = Math.Asin(velocityRatio * Math.Sin(angleInRadians));
            WedgeAngle.Value = AngleConversion.ConvertRadiansToDegrees(wedgeAngleInRadians);
        }

        private void UpdateMaximumWedgeAngle()
        {
            WedgeAngle.Maximum = ComputeMaximumWedgeAngle();
        }

        private void WaveTypeChanged(WaveType waveType, WaveType previousValue)
        {
            UpdateMaximumWedgeVelocity();
            RaiseChanged(false);
        }

        private void WedgeAngleChanged(double value, double previousValue)
        {
            RaiseChanged(true);
        }

        private void UpdateMaximumWedgeVelocity()
        {
            if (IsEditableWedge())
            {
                double waveTypeVelocityInStainlessSteel = LongitudinalWaveVelocityInStainlessSteel;

                UnitConverter<double> converter = new UnitConverter<double>(Velocity.Unit, UnitType.MeterPerSecond);
                Velocity.Maximum = converter.Convert(waveTypeVelocityInStainlessSteel);
                // The maximum velocity feeds the wedge angle, so the angle is recomputed right
                // away.
                UpdateWedgeAngleIfNeeded(0.0, 0.0);
            }
        }

        private bool IsEditableWedge()
        {
            return IsUnknownEditableWedge() || IsCustomWedge();
        }

        private bool IsUnknownEditableWedge()
        {
            // Matches the defaults set in Reset; any other model or series counts as a catalogue
            // wedge that is not edited here.
            return Serie.Value == "Default" && Model.Value == "Unknown";
        }

        private bool IsCustomWedge()
        {
            return !string.IsNullOrEmpty(UserDefinedIdentifier.Value);
        }

        private void OnOffsetBuilderChanged(bool shapeChanged)
        {
            RaiseChanged(shapeChanged);
        }

        private double ComputeMaximumWedgeAngle()
        {
            const double wedgeDelay = DefaultMaximumWedgeDelay;     // In seconds
            double primaryOffset = Math.Abs(OffsetBuilder.Primary.Value) - Length.Value;
            double inset = Inset.Value + _wedgeTravel;
            // Closed form for the steepest angle allowed by the delay, the inset plus travel and
            // the offset past the wedge length.
            double angle = AngleConversion.ConvertRadiansToDegrees(Math.Acos((wedgeDelay * inset - primaryOffset * Math.Sqrt(wedgeDelay * wedgeDelay + primaryOffset * primaryOffset - inset * inset)) / (wedgeDelay * wedgeDelay + primaryOffset * primaryOffset)));

            // Acos yields NaN for out-of-range input, and NaN fails both checks, so invalid or
            // edge results fall back to 89.9 deg.
            return angle > 0.0 && angle < 90.0 ? angle : MaximumAngle;
        }

        private void SetMaximumRefractedAngle()
        {
            if (IsEditableWedge())
            {
                Angle.Maximum = MaximumRefractedAngleForUnknownWedge;
            }
        }
    }
}
