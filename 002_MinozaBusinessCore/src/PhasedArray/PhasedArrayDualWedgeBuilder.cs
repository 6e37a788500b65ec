/*
 * Holds the editable state of a dual phased-array wedge: roof angle, squint angle, transducer
 * separation and damping, on top of the shared wedge values from PhasedArrayWedgeBuilderBase. Each
 * dual value is an observable or bounded value object whose getter and setter delegates read and
 * write a private backing field. The three bounded values report every write through
 * RaiseChanged(true). Initialize loads an existing wedge, Reset restores defaults, and BuildResult
 * turns the current values into a PhasedArrayDualWedge with shape and contour generators. The
 * static IsValid overloads check a finished wedge against the same angle and separation ranges the
 * builder enforces.
 */
using System;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.Model.Probe;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore.PhasedArray
{
    internal class PhasedArrayDualWedgeBuilder : PhasedArrayWedgeBuilderBase, IPhasedArrayDualWedgeBuilder
    {
        #region Fields

        /// <summary>
        /// Backing stores for the value objects built in the constructor. Code elsewhere reads and
        /// writes them only through those objects' delegates.
        /// </summary>
        private bool _damping;
        private double _roofAngle;
        private double _squintAngle;
        private double _transducerSeparation;
        /// <summary>
        /// Not exposed as a value object; it changes only through Initialize and Reset, and
        /// BuildResult copies it into the result.
        /// </summary>
        private ProbeConfigurationType _configurationType;

        #endregion

        #region Constants

        /// <summary>
        /// Bounds for TransducerSeparation, used both by the bounded value and by IsValid. The
        /// value's unit is meters.
        /// </summary>
        internal const double MinimumSeparation = 0.0;
        internal const double MaximumSeparation = 10.0;
        internal const bool DefaultDamping = false;

        #endregion

        #region Properties

        internal ObservableValue<bool> Damping;
        /// <summary>
        /// Each internal value object is also exposed through an explicit interface property, so
        /// callers through the interface see only IObservableValue or IBoundedValue.
        /// </summary>
        IObservableValue<bool> IPhasedArrayDualWedgeBuilder.Damping => this.Damping;

        internal BoundedValue<double> RoofAngle;
        IBoundedValue<double> IPhasedArrayDualWedgeBuilder.RoofAngle => this.RoofAngle;

        internal BoundedValue<double> SquintAngle;
        IBoundedValue<double> IPhasedArrayDualWedgeBuilder.SquintAngle => this.SquintAngle;

        internal BoundedValue<double> TransducerSeparation;
        IBoundedValue<double> IPhasedArrayDualWedgeBuilder.TransducerSeparation => this.TransducerSeparation;

        /// <summary>
        /// Re-exposes the base-class values through the base interface explicitly, because this
        /// class implements IPhasedArrayWedgeBuilderBase through IPhasedArrayDualWedgeBuilder.
        /// </summary>
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.PartDiameter => this.PartDiameter;

        IObservableValue<string> IPhasedArrayWedgeBuilderBase.Model => this.Model;
        IObservableValue<string> IPhasedArrayWedgeBuilderBase.Serie => this.Serie;
        IObservableValue<string> IPhasedArrayWedgeBuilderBase.UserDefinedIdentifier => this.UserDefinedIdentifier;
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Angle => this.Angle;
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Height => this.Height;
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Length => this.Length;
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Width => this.Width;
        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Velocity => this.Velocity;
        IPhasedArrayWedgeOffsetBuilder IPhasedArrayWedgeBuilderBase.OffsetBuilder => this.OffsetBuilder;

        #endregion

        #region Constructor

        private PhasedArrayDualWedgeBuilder()
        {
            ObservableValueBuilder<bool> damping = new ObservableValueBuilder<bool>();
            // Damping has no boundary or resolution, and its setter delegate only stores the
            // field.
            this.Damping = damping.Reset()
                .SetValue(() => { return _damping; }, (value) => { _damping = value; })
                .BuildResult("PhasedArrayDualWedgeBuilder.Damping");

            BoundedValueBuilder<double> persistentAngleBuilder = new BoundedValueBuilder<double>();
            // Bounded to 0..89 degrees, the same range IsValid accepts for RoofAngle, with the
            // base class's AngleResolution.
            this.RoofAngle = persistentAngleBuilder.Reset()
                .SetFullBoundary(0.0, 89.0)
                .SetValue(this.GetRoofAngle, this.SetRoofAngle)
                .SetFixedResolution(AngleResolution)
                .SetUnitType(UnitType.Degree)
                .BuildResult("PhasedArrayDualWedgeBuilder.RoofAngle");

            BoundedValueBuilder<double> squintBuilder = new BoundedValueBuilder<double>();
            // The squint angle editing range 0..89 degrees matches the range accepted by IsValid.
            this.SquintAngle = squintBuilder.Reset()
                .SetFullBoundary(0.0, 89.0)
                .SetValue(this.GetSquintAngle, this.SetSquintAngle)
                .SetFixedResolution(AngleResolution)
                .SetUnitType(UnitType.Degree)
                .BuildResult("PhasedArrayDualWedgeBuilder.SquintAngle");

            BoundedValueBuilder<double> transducerSeparationDistanceBuilder = new BoundedValueBuilder<double>();
            // Bounded to 0..10 in meters with a resolution of 1e-06. For example, a separation of
            // 0.0025 m is 2500 resolution steps.
            this.TransducerSeparation = transducerSeparationDistanceBuilder.Reset()
                .SetFullBoundary(MinimumSeparation, MaximumSeparation)
                .SetValue(this.GetTransducerSeparation, this.SetTransducerSeparation)
                .SetFixedResolution(1e-06)
                .SetUnitType(UnitType.Meter)
                .BuildResult("PhasedArrayDualWedgeBuilder.TransducerSeparation");

            // By default we connect in back wall
            this._configurationType = ProbeConfigurationType.DualLinearArray;
            _validateLimits = true;
        }

        public static PhasedArrayDualWedgeBuilder Create()
        {
            return new PhasedArrayDualWedgeBuilder();
        }

        #endregion

        /// <summary>
        /// The offset is built once and passed both to the result and to the shape generator, so
        /// both use the same offset instance.
        /// </summary>
        public PhasedArrayDualWedge BuildResult()
        {
            PhasedArrayWedgeOffset offset = this.OffsetBuilder.BuildResult();

            PhasedArrayDualWedge result = new PhasedArrayDualWedge
            {
                // General properties
                Model = this.Model.Value,
                Serie = Serie.Value,
                UserDefinedIdentifier = UserDefinedIdentifier.Value,
                Angle = Angle.Value,
                Height = Height.Value,
                Length = Length.Value,
                Width = Width.Value,
                Damping = Damping.Value,

                // Dual specific
                RoofAngle = RoofAngle.Value,
                SquintAngle = SquintAngle.Value,
                TransducerSeparation = TransducerSeparation.Value
            };

            // The model comparison is exact and case-sensitive. A "Contact" model always gets
            // velocity 25.0, while "contact" or any other model uses Velocity.Value.
            result.Velocity = this.Model.Value == "Contact" ? 25.0 : Velocity.Value;
            result.Offset = offset;
            result.ConfigurationType = this._configurationType;
            result.PartDiameter = PartDiameter.Value;
            result.WedgePart = this.WedgePartType;

            // Generator of shape
            WedgeShapeGenerator generator = new WedgeShapeGenerator(result, offset);
            // Generator methods are handed over as delegates together with
            // GeometryUtils.CreateWedgeTransformationMatrix, rather than being evaluated in this
            // method.
            result.Shape = new TransformableSolid(generator.GenerateSolid, GeometryUtils.CreateWedgeTransformationMatrix);
            result.SideContour = new TransformableContour(generator.GenerateSideContour, GeometryUtils.CreateWedgeTransformationMatrix);
            result.TopContour = new TransformableContour(generator.GenerateTopContour, GeometryUtils.CreateWedgeTransformationMatrix);
            result.EndContour = new TransformableContour(generator.GenerateEndContour, GeometryUtils.CreateWedgeTransformationMatrix);

            return result;
        }

        /// <summary>
        /// A null wedge throws ArgumentNullException. Otherwise the general dimensions and dual
        /// values are set first, UpdateOffsetWedgeLimits runs next, and the velocity,
        /// configuration, part type and offset are loaded after it.
        /// </summary>
        public void Initialize(IPhasedArrayDualWedge wedge)
        {
            if (wedge == null)
            {
                throw new ArgumentNullException(nameof(wedge));
            }

            this.SetModel(wedge.Model);
            this.SetSerie(wedge.Serie);
            this.SetSerialNumber(wedge.UserDefinedIdentifier);
            Angle.SetValue(wedge.Angle);
            Height.SetValue(wedge.Height);
            Length.SetValue(wedge.Length);
            Width.SetValue(wedge.Width);
            PartDiameter.SetValue(wedge.PartDiameter);
            Damping.SetValue(wedge.Damping);
            RoofAngle.SetValue(wedge.RoofAngle);
            SquintAngle.SetValue(wedge.SquintAngle);
            TransducerSeparation.SetValue(wedge.TransducerSeparation);

            // Placed after the dimensions and before OffsetBuilder.Initialize, so the offset is
            // loaded against limits updated for the new wedge.
            UpdateOffsetWedgeLimits();

            Velocity.SetValue(wedge.Velocity);
            this._configurationType = wedge.ConfigurationType;
            this.WedgePartType = wedge.WedgePart;
            OffsetBuilder.Initialize(wedge.Offset);
        }

        /// <summary>
        /// The base defaults are applied first. The dual values, the DualLinearArray configuration
        /// and the Flat part type are then set, and the offset limits are updated last.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            Damping.SetValue(false);
            RoofAngle.SetValue(0.0);
            SquintAngle.SetValue(0.0);
            PartDiameter.SetValue(DefaultDiameterInMeter);
            TransducerSeparation.SetValue(0.0);

            this._configurationType = ProbeConfigurationType.DualLinearArray;
            this.WedgePartType = WedgePartType.Flat;

            UpdateOffsetWedgeLimits();
        }

        /// <summary>
        /// Uses the offset builder's MinimumPrimaryOffset as the lower bound and -1e-06 as the
        /// upper bound for the primary offset.
        /// </summary>
        public static bool IsValid(IPhasedArrayDualWedge wedge, string expectedModel = null, string expectedSerie = null)
        {
            return IsValid(wedge, expectedModel, expectedSerie, PhasedArrayWedgeOffsetBuilder.MinimumPrimaryOffset,
                -1e-06);
        }

        /// <summary>
        /// Returns false for null. A null expected model or serie skips that check; otherwise the
        /// match ignores case, so "contact" matches "Contact". Angle, roof and squint angles must
        /// lie in 0..89, length and width must be at least 1e-06, separation must lie in 0..10, and
        /// velocity must lie between 25.0 and MaximumVelocity. The offset is checked against the
        /// wedge's length, width and height with the given primary bounds.
        /// </summary>
        public static bool IsValid(IPhasedArrayDualWedge wedge, string expectedModel, string expectedSerie, double primaryOffsetOverridenMinimum, double primaryOffsetOverridenMaximum)
        {
            if (wedge == null)
            {
                return false;
            }

            bool equalModel = expectedModel == null || string.Compare(wedge.Model, expectedModel, StringComparison.OrdinalIgnoreCase) == 0;
            bool equalSerie = expectedSerie == null || string.Compare(wedge.Serie, expectedSerie, StringComparison.OrdinalIgnoreCase) == 0;
            return (equalModel && equalSerie) &&
                   (wedge.Angle >= 0.0 && wedge.Angle <= 89.0) &&
                   (wedge.Height >= 0.0 && wedge.Height <= MaximumHeight) &&
                   (wedge.Length >= 1e-06 && wedge.Length <= double.MaxValue) &&
                   (wedge.Width >= 1e-06 && wedge.Width <= double.MaxValue) &&
                   (wedge.RoofAngle >= 0.0 && wedge.RoofAngle <= 89.0) &&
                   (wedge.SquintAngle >= 0.0 && wedge.SquintAngle <= 89.0) &&
                   (wedge.TransducerSeparation >= MinimumSeparation && wedge.TransducerSeparation <= MaximumSeparation) &&
                   (wedge.Velocity >= 25.0 && wedge.Velocity <= MaximumVelocity) &&
                   PhasedArrayWedgeOffsetBuilder.IsValid(wedge.Offset, wedge.Length, wedge.Width, wedge.Height, primaryOffsetOverridenMinimum, primaryOffsetOverridenMaximum);
        }

        /// <summary>
        ///     Gets the current value for Roof angle.
        /// </summary>
        private double GetRoofAngle()
        {
            return this._roofAngle;
        }

        /// <summary>
        ///     Sets the current value for Roof angle.
        /// </summary>
        /// <param name="value">The value to set.</param>
        private void SetRoofAngle(double value)
        {
            // Set
            this._roofAngle = value;
            // The field is stored before notification, so listeners that read RoofAngle.Value
            // already see the new angle.
            this.RaiseChanged(true);
        }

        /// <summary>
        ///     Gets the current value for Squint angle.
        /// </summary>
        private double GetSquintAngle()
        {
            return this._squintAngle;
        }

        /// <summary>
        ///     Sets the current value for Squint angle.
        /// </summary>
        /// <param name="value">The value to set.</param>
        private void SetSquintAngle(double value)
        {
            // Set
            this._squintAngle = value;
            // Same pattern as SetRoofAngle: store first, then RaiseChanged(true).
            this.RaiseChanged(true);
        }

        /// <summary>
        ///     Gets the current value for Transducer Separation distance.
        /// </summary>
        private double GetTransducerSeparation()
        {
            return this._transducerSeparation;
        }

        /// <summary>
        ///     Sets the current value for Transducer Separation distance.
        /// </summary>
        /// <param name="value">The value to set.</param>
        private void SetTransducerSeparation(double value)
        {
            // Set
            this._transducerSeparation = value;
            // Same pattern as the angle setters: store first, then RaiseChanged(true).
            this.RaiseChanged(true);
        }
    }
}
