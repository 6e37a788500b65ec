/*
 * Builds a PhasedArrayWedge from bounded, observable values that can be edited one by one, loaded
 * from an existing wedge or from an IWedgeInfo source, and reset. The wedge dimensions and the
 * pocket depth drive the limits of the owned offset builder. While ValidateLimits is on, changes
 * lead to UpdateOffsetWedgeLimits. Turning it off replaces those limits with the fixed bounds from
 * RemoveLimits. BuildResult copies the current values, builds the offset and calibration profile
 * from their sub-builders, and attaches shape and contour objects that wrap delegates of a single
 * WedgeShapeGenerator. The static IsValid checks a finished wedge against fixed ranges and against
 * its own dimensions.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

using HALServiceGatewayBridge;

using System;

namespace Minoza.BusinessCore.PhasedArray {
    /// <summary>
    /// <see cref="IPhasedArrayWedgeBuilder"/> implementation
    /// </summary>
    internal class PhasedArrayWedgeBuilder : PhasedArrayWedgeBuilderBase, IPhasedArrayWedgeBuilder, IPhasedArrayWedgeBuilderBase {
        #region Properties

        /// <summary>
        /// Pocket depth
        /// </summary>
        internal BoundedValue<double> PocketDepth { get; }

        /// <summary>
        /// Calibration profile builder
        /// </summary>
        internal PhasedArrayWedgeCalibrationProfileBuilder CalibrationProfileBuilder { get; }

        /// <summary>
        /// The explicit interface members below return the internal concrete values under their
        /// interface types, so a caller using the interfaces edits the same instances the builder
        /// reads in BuildResult.
        /// </summary>
        IBoundedValue<double> IPhasedArrayWedgeBuilder.PocketDepth => PocketDepth;

        IObservableValue<string> IPhasedArrayWedgeBuilderBase.Model => Model;

        IObservableValue<string> IPhasedArrayWedgeBuilderBase.Serie => Serie;

        IObservableValue<string> IPhasedArrayWedgeBuilderBase.UserDefinedIdentifier => UserDefinedIdentifier;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Angle => Angle;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Height => Height;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Length => Length;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Width => Width;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.Velocity => Velocity;

        IBoundedValue<double> IPhasedArrayWedgeBuilderBase.PartDiameter => PartDiameter;

        IPhasedArrayWedgeOffsetBuilder IPhasedArrayWedgeBuilderBase.OffsetBuilder => OffsetBuilder;

        IPhasedArrayWedgeCalibrationProfileBuilder IPhasedArrayWedgeBuilder.CalibrationProfileBuilder => CalibrationProfileBuilder;

        /// <summary>
        /// Whether the offset limits follow the wedge dimensions
        /// </summary>
        public bool ValidateLimits {
            get {
                return _validateLimits;
            }
            set {
                // Only a real change does anything; assigning the value it already holds neither
                // refreshes nor removes limits.
                if (_validateLimits != value) {
                    _validateLimits = value;
                    // Turning validation on recomputes the limits from the current dimensions.
                    // Turning it off falls through to RemoveLimits, which sets wide fixed bounds
                    // (primary -1 to 0, secondary and tertiary 0 to 1) that ignore the dimensions.
                    if (_validateLimits) {
                        UpdateOffsetWedgeLimits();
                        return;
                    }
                    OffsetBuilder.RemoveLimits();
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Explicit constructor
        /// </summary>
        private PhasedArrayWedgeBuilder() : base() {
            BoundedValueBuilder<double> builder = new(".ctor");
            // Pocket depth is bounded from 0 to 10 and uses the offsets' distance resolution. It
            // reads _pocketDepth and writes through SetPocketDepth, so each edit made through the
            // value also refreshes the offset limits.
            PocketDepth = builder.Reset()
                .SetFullBoundary(0d, 10d)
                .SetValue(() => _pocketDepth, SetPocketDepth)
                .SetFixedResolution(PhasedArrayWedgeOffsetBuilder.DistanceResolution)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("PhasedArrayWedgeBuilder.PocketDepth");
            // The backing field is set directly, which skips the property's change check. The
            // limits are then computed once for the initial dimensions.
            _validateLimits = true;
            UpdateOffsetWedgeLimits();
            // The calibration profile builder is created last, after the initial limit update.
            CalibrationProfileBuilder = new PhasedArrayWedgeCalibrationProfileBuilder();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Static factory method
        /// </summary>
        /// <returns>Instance of <see cref="PhasedArrayWedgeBuilder"/></returns>
        public static PhasedArrayWedgeBuilder Create() {
            return new PhasedArrayWedgeBuilder();
        }

        /// <summary>
        /// Creates a default instance of <see cref="PhasedArrayWedgeBuilder"/>
        /// </summary>
        /// <returns><see cref="PhasedArrayWedgeBuilder"/></returns>
        public static PhasedArrayWedgeBuilder CreateDefault() {
            // Gives the same instance as Create(); no extra values are applied.
            return Create();
        }

        /// <summary>
        /// Builds the <see cref="PhasedArrayWedge"/>
        /// </summary>
        /// <returns><see cref="PhasedArrayWedge"/></returns>
        public PhasedArrayWedge BuildResult() {
            // The offset is built first because the same instance is stored on the result and also
            // handed to the shape generator.
            PhasedArrayWedgeOffset offset = OffsetBuilder.BuildResult();
            PhasedArrayWedge result = new() {
                Model = Model.Value,
                Serie = Serie.Value,
                UserDefinedIdentifier = UserDefinedIdentifier.Value,
                Angle = Angle.Value,
                Height = Height.Value,
                Length = Length.Value,
                Width = Width.Value,
                PocketDepth = PocketDepth.Value,
                PartDiameter = PartDiameter.Value,
                WedgePart = WedgePart
            };
            // A model equal to "Contact" (ordinal, case-sensitive) ignores Velocity and gets 25,
            // which is the lowest velocity IsValid accepts. Any other model, including "contact",
            // uses Velocity.Value.
            result.Velocity = Model.Value == "Contact"
                ? 25d
                : Velocity.Value;
            result.Offset = offset;
            result.CalibrationProfile = CalibrationProfileBuilder.BuildResult();

            // One generator, built from the finished result and its offset, serves the solid and
            // all three contours. Each of them uses the same wedge transformation matrix delegate.
            WedgeShapeGenerator shapeGenerator = new(result, offset);
            result.Shape = new TransformableSolid(new TransformableSolid.SolidGenerator(shapeGenerator.GenerateSolid),
                new TransformableSolid.TransformDelegate(GeometryUtils.CreateWedgeTransformationMatrix));
            
            result.SideContour = new TransformableContour(new TransformableContour.ContourGenerator(shapeGenerator.GenerateSideContour),
                new TransformableContour.TransformDelegate(GeometryUtils.CreateWedgeTransformationMatrix));
            result.TopContour = new TransformableContour(new TransformableContour.ContourGenerator(shapeGenerator.GenerateTopContour),
                new TransformableContour.TransformDelegate(GeometryUtils.CreateWedgeTransformationMatrix));
            result.EndContour = new TransformableContour(new TransformableContour.ContourGenerator(shapeGenerator.GenerateEndContour),
                new TransformableContour.TransformDelegate(GeometryUtils.CreateWedgeTransformationMatrix));
            
            return result;
        }

        /// <summary>
        /// Initializes the builder with the given <see cref="IPhasedArraySingleWedge"/>
        /// </summary>
        /// <param name="wedge"><see cref="IPhasedArraySingleWedge"/></param>
        public void Initialize(IPhasedArraySingleWedge wedge) {
            // A null wedge throws before any value is touched, so the builder keeps its previous
            // state.
            if (wedge == null) {
                throw new ArgumentNullException(nameof(wedge));
            }

            // The identity strings go through the setters; UserDefinedIdentifier is passed to
            // SetSerialNumber.
            SetModel(wedge.Model);
            SetSerie(wedge.Serie);
            SetSerialNumber(wedge.UserDefinedIdentifier);

            PocketDepth.SetValue(wedge.PocketDepth);

            CalibrationProfileBuilder.Initialize(wedge.CalibrationProfile);

            Angle.SetValue(wedge.Angle);
            Height.SetValue(wedge.Height);
            Length.SetValue(wedge.Length);
            Width.SetValue(wedge.Width);
            PartDiameter.SetValue(wedge.PartDiameter);
            WedgePart = wedge.WedgePart;
            // Limits are refreshed only after all the dimensions are loaded and before the offset
            // is applied. This way the offset is set against limits for this wedge rather than for
            // the previous one.
            UpdateOffsetWedgeLimits();
            
            Velocity.SetValue(wedge.Velocity);

            OffsetBuilder.Initialize(wedge.Offset);
        }

        /// <summary>
        /// Initializes the builder with the given <see cref="IWedgeInfo"/>
        /// </summary>
        /// <param name="wedgeInfo"><see cref="IWedgeInfo"/></param>
        public void Initialize(IWedgeInfo wedgeInfo) {
            if (wedgeInfo == null) {
                throw new ArgumentNullException(nameof(wedgeInfo));
            }

            // The source values come in degrees, meters per second and meters, and each is
            // converted to the unit of the value that receives it.
            string modelName = wedgeInfo.GetModelName();
            Model.Value = modelName;
            Serie.Value = GetSerieFromModel(modelName);
            Angle.Value = UnitUtils.Convert(wedgeInfo.GetAngle(), UnitType.Degree, Angle.Unit);
            Velocity.Value = UnitUtils.Convert(wedgeInfo.GetVelocity(), UnitType.MeterPerSecond, Velocity.Unit);

            double primaryOffset = UnitUtils.Convert(wedgeInfo.GetPrimaryOffset(), UnitType.Meter, OffsetBuilder.Primary.Unit);
            // The source gives offsets rather than dimensions, and the primary offset is negative,
            // so its negation becomes the length. For example, a primary offset converting to -30
            // gives a length of 30, matching the -length floor that SetWedgeDimensionsLimits puts
            // on Primary.
            Length.Value = -primaryOffset;

            double secondaryOffset = UnitUtils.Convert(wedgeInfo.GetSecondaryOffset(), UnitType.Meter, OffsetBuilder.Secondary.Unit);
            // The secondary offset is taken as half the width: 15 gives a width of 30.
            // SetWedgeDimensionsLimits then caps Secondary at width / 2, which places this same
            // offset exactly on that cap.
            Width.Value = secondaryOffset * 2;

            double tertiaryOffset = UnitUtils.Convert(wedgeInfo.GetHeight(), UnitType.Meter, OffsetBuilder.Tertiary.Unit);
            // The height equals the tertiary offset, and the tertiary maximum follows the height,
            // so the offset again lands on its bound.
            Height.Value = tertiaryOffset;
            // Dimensions first, then limits, then offsets. The offsets are assigned only once the
            // limits derived from these same numbers are in place.
            UpdateOffsetWedgeLimits();

            OffsetBuilder.Primary.Value = primaryOffset;
            OffsetBuilder.Secondary.Value = secondaryOffset;
            OffsetBuilder.Tertiary.Value = tertiaryOffset;
        }

        /// <summary>
        /// Resets the builder
        /// </summary>
        public override void Reset() {
            // Base values are reset first, then the calibration profile and the pocket depth.
            // Limits are recomputed last so they reflect the reset dimensions.
            base.Reset();
            CalibrationProfileBuilder.Reset();
            PocketDepth.SetValue(0d);
            UpdateOffsetWedgeLimits();
        }

        /// <summary>
        /// Checks if the given wedge is valid
        /// </summary>
        /// <param name="wedge"><see cref="PhasedArrayWedge"/></param>
        /// <param name="expectedModel">Expected model</param>
        /// <param name="expectedSerie">Expected serie</param>
        /// <returns><c>true</c> if valid; <c>false</c> otherwise</returns>
        public static bool IsValid(IPhasedArraySingleWedge wedge, string expectedModel = null, string expectedSerie = null) {
            // Uses the offset builder's default primary range, not any range set through
            // OverridePrimaryLimits.
            return IsValid(wedge, expectedModel, expectedSerie,
                PhasedArrayWedgeOffsetBuilder.MinimumPrimaryOffset, PhasedArrayWedgeOffsetBuilder.MaximumPrimaryOffset);
        }

        /// <summary>
        /// Checks if the given wedge is valid
        /// </summary>
        /// <param name="wedge"><see cref="PhasedArrayWedge"/></param>
        /// <param name="expectedModel">Expected model</param>
        /// <param name="expectedSerie">Expected serie</param>
        /// <param name="primaryOffsetOverridenMinimum">Primary offset minimum value</param>
        /// <param name="primaryOffsetOverridenMaximum">Primary offset maximum value</param>
        /// <returns><c>true</c> if valid; <c>false</c> otherwise</returns>
        public static bool IsValid(IPhasedArraySingleWedge wedge, string expectedModel, string expectedSerie,
                                    double primaryOffsetOverridenMinimum, double primaryOffsetOverridenMaximum) {
            if (wedge == null) {
                return false;
            }

            // A null expectation accepts any model or series. Otherwise the match is ordinal and
            // case-insensitive, so "abc" matches "ABC".
            bool isValidModel = expectedModel == null
                || string.Compare(wedge.Model, expectedModel, StringComparison.OrdinalIgnoreCase) == 0;
            bool isValidSerie = expectedSerie == null
                || string.Compare(wedge.Serie, expectedSerie, StringComparison.OrdinalIgnoreCase) == 0;
            // Every bound is inclusive, and a NaN in any field fails its comparison, which makes
            // the wedge invalid. Height and pocket depth share MaximumHeight, while length and
            // width only need to reach 1e-06. The offset is checked against this wedge's own
            // length, width and height.
            return (isValidModel && isValidSerie)
                && (wedge.Angle >= 0d && wedge.Angle <= 89d)
                && (wedge.Height >= 0d && wedge.Height <= MaximumHeight)
                && (wedge.Length >= 1e-06 && wedge.Length <= double.MaxValue)
                && (wedge.Width >= 1e-06 && wedge.Width <= double.MaxValue)
                && (wedge.PocketDepth >= 0d && wedge.PocketDepth <= MaximumHeight)
                && (wedge.Velocity >= 25d && wedge.Velocity <= MaximumVelocity)
                && PhasedArrayWedgeOffsetBuilder.IsValid(wedge.Offset, wedge.Length, wedge.Width, wedge.Height, primaryOffsetOverridenMinimum, primaryOffsetOverridenMaximum);
        }

        /// <summary>
        /// Setter behind PocketDepth. It stores the value, forces _validateLimits on through the
        /// field (skipping the property, so RemoveLimits is not involved), refreshes the limits and
        /// raises the change.
        /// </summary>
        private void SetPocketDepth(double pocketDepth) {
            _pocketDepth = pocketDepth;
            _validateLimits = true;
            UpdateOffsetWedgeLimits();
            RaiseChanged(true);
        }

        #endregion
    }
}
