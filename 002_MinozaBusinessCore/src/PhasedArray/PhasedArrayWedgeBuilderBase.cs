/*
 * Holds the editable state of a phased-array wedge as observable and bounded values: text
 * identity, angle, height, length, width, sound velocity, part diameter and part shape. Their
 * setters write private fields and raise Changed, whose flag is false only for velocity changes.
 * Geometry setters also push derived limits into OffsetBuilder, but only while _validateLimits is
 * true, and no code here sets it. Length and width maxima follow the part diameter for
 * outside-diameter parts, while the diameter minimum follows length or width. As a result, part
 * type, diameter and dimensions constrain one another.
 */
using System;

using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Probe;
using Math = System.Math;

namespace Minoza.BusinessCore.PhasedArray
{
    internal abstract class PhasedArrayWedgeBuilderBase
    {
        internal ObservableValue<string> Model { get; }

        internal ObservableValue<string> Serie { get; }

        internal ObservableValue<string> UserDefinedIdentifier { get; }

        internal BoundedValue<double> Angle { get; }

        internal BoundedValue<double> Height { get; }

        internal BoundedValue<double> Length { get; }

        internal BoundedValue<double> Width { get; }

        internal BoundedValue<double> Velocity { get; }

        internal BoundedValue<double> PartDiameter { get; }

        internal PhasedArrayWedgeOffsetBuilder OffsetBuilder { get; }

        /// <summary>
        /// Changing the part type first fits the diameter to the new shape, then stores the type
        /// and raises a shape change. From Flat to an outside-diameter type, the diameter becomes
        /// the governing dimension with a floor of 0.2 m: Axial with Length 0.3 gives 0.3, while
        /// Length 0.05 gives 0.2. From any other type, the diameter is only raised when it is
        /// smaller than the governing dimension.
        /// </summary>
        public WedgePartType WedgePart
        {
            get => WedgePartType;
            set
            {
                if (WedgePartType != value)
                {
                    if (WedgePartType == WedgePartType.Flat && (value == WedgePartType.CircumferentialOutsideDiameter || value == WedgePartType.AxialOutsideDiameter))
                    {
                        PartDiameter.Value = Math.Max(DefaultDiameterInMeter, value == WedgePartType.AxialOutsideDiameter ? Length.Value : Width.Value);
                    }
                    else if(PartDiameter.Value < Length.Value && value == WedgePartType.AxialOutsideDiameter)
                    {
                        PartDiameter.Value = Length.Value;
                    }
                    else if(PartDiameter.Value < Width.Value && value == WedgePartType.CircumferentialOutsideDiameter)
                    {
                        PartDiameter.Value = Width.Value;
                    }

                    WedgePartType = value;
                    RaiseChanged(true);
                }
            }
        }

        public event ProbeChanged Changed;

        /// <summary>
        /// The pocket depth, projected by the angle's sine and cosine, is subtracted from length
        /// and height, while width passes unchanged. Example: angle 30°, length 0.05, height 0.02
        /// and pocket 0.01 give a length limit of |0.05 − 0.5·0.01| = 0.045 and a height limit of
        /// |0.02 − 0.866·0.01| ≈ 0.0113. Math.Abs keeps a limit positive when the projection
        /// exceeds the dimension.
        /// </summary>
        protected void UpdateOffsetWedgeLimits()
        {
            if (_validateLimits)
            {
                double angleInRadian = AngleConversion.ConvertDegreesToRadians(_angleValue);
                OffsetBuilder.SetWedgeDimensionsLimits(
                            Math.Abs(_lengthValue - Math.Sin(angleInRadian) * _pocketDepth),
                            _widthValue,
                            Math.Abs(_heightValue - Math.Cos(angleInRadian) * _pocketDepth)
                );
            }
        }

        protected PhasedArrayWedgeBuilderBase()
        {
            _modelValue = "Unknown";
            _serieValue = "Default";
            _serialNumberValue = "";

            // One builder is reused for all three strings, with Reset clearing it before each one.
            var observableValueBuilder = new ObservableValueBuilder<string>();
            Model = observableValueBuilder.Reset()
                .SetValue(() => _modelValue, SetModel)
                .BuildResult("PhasedArrayWedgeBuilderBase.Model");

            Serie = observableValueBuilder.Reset()
                .SetValue(() => _serieValue, SetSerie)
                .BuildResult("PhasedArrayWedgeBuilderBase.Serie");

            UserDefinedIdentifier = observableValueBuilder.Reset()
                .SetValue(() => _serialNumberValue, SetSerialNumber)
                .BuildResult("PhasedArrayWedgeBuilderBase.UserDefinedIdentifier");

            _angleValue = 0;
            // The minimum bounds are copied into locals so each boundary delegate reads and writes
            // its own captured copy rather than a constant.
            double minimumHeight = MinimumHeight;
            double minimumLength = MinimumLength;
            double minimumWidth = MinimumWidth;
            _heightValue = 0;
            
            // Length and width start at their 1e-6 minimum, while height starts at zero.
            _lengthValue = MinimumLength;
            _widthValue = MinimumWidth;

            var builder = new BoundedValueBuilder<double>();
            // The angle runs from 0 to 89 degrees in steps of 0.01.
            Angle = builder.Reset()
                .SetFullBoundary(0, MaximumAngle)
                .SetValue(() => _angleValue, SetAngle)
                .SetFixedResolution(AngleResolution)
                .SetUnitType(UnitType.Degree)
                .BuildResult("PhasedArrayWedgeBuilderBase.Angle");

            // Height's maximum is the fixed 1 m, whereas Length and Width below take their maxima
            // from GetLengthMaximum and GetWidthMaximum.
            Height = builder.Reset()
                .SetBoundaryStrategy(new FullBoundaryDelegated<double>(
                            () => minimumHeight,
                            value => minimumHeight = value,
                            () => MaximumHeight, null))
                .SetValue(() => _heightValue, SetHeight)
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(() => _heightReadOnly, value => _heightReadOnly = value)
                .SetUnitType(UnitType.Meter)
                .BuildResult("PhasedArrayWedgeBuilderBase.Height");

            Length = builder.Reset()
                .SetBoundaryStrategy(new FullBoundaryDelegated<double>(
                            () => minimumLength,
                            value => minimumLength = value,
                            GetLengthMaximum, null))
                .SetValue(() => _lengthValue, SetLength)
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(() => _lengthReadOnly, value => _lengthReadOnly = value)
                .SetUnitType(UnitType.Meter)
                .BuildResult("PhasedArrayWedgeBuilderBase.Length");

            Width = builder.Reset()
                .SetBoundaryStrategy(new FullBoundaryDelegated<double>(
                            () => minimumWidth,
                            value => minimumWidth = value,
                            GetWidthMaximum, null))
                .SetValue(() => _widthValue, SetWidth)
                .SetFixedResolution(DistanceResolution)
                .SetReadOnly(() => _widthReadOnly, value => _widthReadOnly = value)
                .SetUnitType(UnitType.Meter)
                .BuildResult("PhasedArrayWedgeBuilderBase.Width");

            // Velocity keeps its value inside the bounded value itself, and its callback only
            // raises a non-shape change.
            Velocity = builder.Reset()
                .SetFullBoundary(MinimumVelocity, MaximumVelocity)
                .SetValue(RexoliteVelocity)
                .SetCallback(VelocityChanged)
                .SetFixedResolution(VelocityResolution)
                .SetUnitType(UnitType.MeterPerSecond)
                .BuildResult("PhasedArrayWedgeBuilder.Velocity");

            // The diameter bounds are queried through delegates, so its minimum moves with the
            // part type and the current length or width.
            PartDiameter = builder.Reset()
                .SetDelegatedBoundary(GetDiameterMinimum, GetDiameterMaximum)
                .SetValue(GetPartDiameter, SetPartDiameter)
                .SetFixedResolution(DistanceResolution)
                .SetUnitType(UnitType.Meter)
                .BuildResult("PhasedArrayDualWedgeBuilder.PartDiameter");

            PartDiameter.SetValue(DefaultDiameterInMeter);
            WedgePartType = WedgePartType.Flat;
            OffsetBuilder = new PhasedArrayWedgeOffsetBuilder();
            // Offset edits are forwarded to listeners as shape changes.
            OffsetBuilder.Changed += OnOffsetBuilderChanged;
        }

        /// <summary>
        /// Numeric defaults go through the bounded values. The text fields are written directly,
        /// bypassing SetModel and its velocity rule. _pocketDepth is cleared after the dimension
        /// setters run, so the final UpdateOffsetWedgeLimits recomputes the limits without a
        /// pocket.
        /// </summary>
        public virtual void Reset()
        {
            _modelValue = "Unknown";
            _serieValue = "Default";
            _serialNumberValue = "";

            Angle.SetValue(0);
            Height.SetValue(0);
            Length.SetValue(MinimumLength);
            Width.SetValue(MinimumWidth);
            Velocity.SetValue(RexoliteVelocity);
            PartDiameter.SetValue(DefaultDiameterInMeter);
            OffsetBuilder.Reset();
            _pocketDepth = 0.0;
            UpdateOffsetWedgeLimits();
        }

        /// <summary>
        /// Returns the text before the first dash, so "AB-12" gives "AB" and "-12" gives an empty
        /// string. Null, blank, or text with no dash gives "Default".
        /// </summary>
        public static string GetSerieFromModel(string model)
        {
            if (!string.IsNullOrWhiteSpace(model))
            {
                int index = model.IndexOf('-');
                if (index >= 0)
                {
                    return model.Substring(0, index);
                }
            }

            return "Default";
        }

        protected void SetModel(string value)
        {
            // A model named "Contact" drops the velocity to its 25 m/s minimum before the model is
            // stored; other names leave velocity unchanged.
            if (value == "Contact")
            {
                Velocity.SetValue(MinimumVelocity);
            }

            _modelValue = value;
        }

        protected void SetSerie(string value)
        {
            _serieValue = value;
        }

        protected void SetSerialNumber(string value)
        {
            _serialNumberValue = value;
        }

        /// <summary>
        /// Each geometry setter stores its field, refreshes the offset limits that depend on it,
        /// then raises a shape change.
        /// </summary>
        protected void SetAngle(double angle)
        {
            _angleValue = angle;
            UpdateOffsetWedgeLimits();
            RaiseChanged(true);
        }

        protected void SetHeight(double value)
        {
            _heightValue = value;
            UpdateOffsetWedgeLimits();
            RaiseChanged(true);
        }

        protected void SetLength(double value)
        {
            _lengthValue = value;
            UpdateOffsetWedgeLimits();
            RaiseChanged(true);
        }

        protected void SetWidth(double value)
        {
            _widthValue = value;
            UpdateOffsetWedgeLimits();
            RaiseChanged(true);
        }

        private double GetPartDiameter()
        {
            return _partDiameter;
        }

        private void SetPartDiameter(double value)
        {
            _partDiameter = value;
            RaiseChanged(true);
        }

        /// <summary>
        /// A circumferential part with width 0.05 needs a diameter of at least 0.05, while a flat
        /// part only needs 2e-5.
        /// </summary>
        private double GetDiameterMinimum()
        {
            if (WedgePartType == WedgePartType.CircumferentialOutsideDiameter)
            {
                return Math.Max(Width.Value, MinimumDiameter);
            }
            else if (WedgePartType == WedgePartType.AxialOutsideDiameter)
            {
                return Math.Max(Length.Value, MinimumDiameter);
            }

            return MinimumDiameter;
        }

        private static double GetDiameterMaximum()
        {
            return MaximumDiameter;
        }

        /// <summary>
        /// On an axial outside-diameter part, length may not exceed the part diameter; on any other
        /// part it is unbounded above.
        /// </summary>
        protected double GetLengthMaximum()
        {
            if (WedgePartType == WedgePartType.AxialOutsideDiameter)
            {
                return _partDiameter;
            }

            return double.MaxValue;
        }

        /// <summary>
        /// On a circumferential outside-diameter part, width may not exceed the part diameter; on
        /// any other part it is unbounded above.
        /// </summary>
        protected double GetWidthMaximum()
        {
            if (WedgePartType == WedgePartType.CircumferentialOutsideDiameter)
            {
                return _partDiameter;
            }

            return double.MaxValue;
        }

        private void OnOffsetBuilderChanged()
        {
            RaiseChanged(true);
        }

        /// <summary>
        /// Velocity does not alter geometry, so listeners receive false.
        /// </summary>
        private void VelocityChanged(double value, double previousValue)
        {
            RaiseChanged(false);
        }

        /// <summary>
        /// The flag tells listeners whether the wedge shape changed or only a non-geometric value
        /// did.
        /// </summary>
        protected void RaiseChanged(bool shapeChanged)
        {
            Changed?.Invoke(shapeChanged);
        }
        
        protected const double DistanceResolution = 1e-6;
        protected const double MinimumSquintAngle = -10;
        protected const double MinimumAngle = 0.0;
        protected const double MaximumAngle = 89.0;
        protected const double AngleResolution = 0.01;
        /// <summary>
        /// Converts 1000 mm, giving a 1 m height ceiling.
        /// </summary>
        internal static readonly double MaximumHeight = UnitUtils.Convert(1000, UnitType.Millimeter, UnitType.Meter);

        internal const double MinimumHeight = 0.0;

        internal const double MinimumLength = 1e-6;

        internal const double MaximumLength = double.MaxValue;

        internal const double MinimumWidth = 1e-6;

        internal const double MaximumWidth = double.MaxValue;

        internal const double MinimumPocketDepth = 0.0;

        internal const double MaximumPocketDepth = 10.0;

        internal const double MinimumDiameter = 2e-5;

        internal const double MaximumDiameter = 1e7;

        internal const double DefaultDiameterInMeter = 0.2;
        /// <summary>
        /// Pocket depth is cleared by Reset and feeds only into the offset limits.
        /// </summary>
        protected double _pocketDepth;
        protected bool _validateLimits;
        protected double _partDiameter;
        /// <summary>
        /// Backs WedgePart; assigning it directly skips the diameter adjustment and Changed.
        /// </summary>
        protected WedgePartType WedgePartType;

        internal const double VelocityResolution = 1;
        internal const double MinimumVelocity = 25;
        internal const double MaximumVelocity = 10000;
        internal const double RexoliteVelocity = 2330;
        private string _modelValue;
        private string _serieValue;
        private string _serialNumberValue;
        private double _angleValue;
        private double _heightValue;
        /// <summary>
        /// These read-only flags are read and toggled through the bounded values' read-only
        /// delegates.
        /// </summary>
        private bool _heightReadOnly;
        private bool _lengthReadOnly;
        private bool _widthReadOnly;
        private double _lengthValue;
        private double _widthValue;
    }
}
