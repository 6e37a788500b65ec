/*
 * Holds the primary, secondary and tertiary offsets of a phased-array wedge as bounded values,
 * narrows their limits from the wedge dimensions, and packs them into a PhasedArrayWedgeOffset. An
 * effective primary range starts at the defaults and can be replaced by OverridePrimaryLimits.
 * SetWedgeDimensionsLimits uses it as the floor for the primary minimum, and Reset uses it as the
 * starting value, so calls made after an override use the new range. Every value's callback
 * forwards to the Changed event. The static IsValid checks an offset without using any builder
 * state.
 */
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

using System;

namespace Minoza.BusinessCore.PhasedArray {
    /// <summary>
    /// <see cref="IPhasedArrayWedgeOffsetBuilder"/> implementation
    /// </summary>
    internal class PhasedArrayWedgeOffsetBuilder : IPhasedArrayWedgeOffsetBuilder
    {
        #region Constants

        /// <summary>
        /// Step used as the fixed resolution of all three offsets and of the wedge builder's pocket
        /// depth.
        /// </summary>
        internal const double DistanceResolution = 0.000001;
        /// <summary>
        /// The default primary range runs from -1000 mm, converted to meters, up to -0.000001.
        /// Within it the primary offset is always negative and never zero.
        /// </summary>
        internal static readonly double MinimumPrimaryOffset = UnitUtils.Convert(-1000d, UnitType.Millimeter, UnitType.Meter);
        internal const double MaximumPrimaryOffset = -0.000001;
        /// <summary>
        /// Secondary and tertiary offsets default to 0 through 1000 mm, converted to meters.
        /// </summary>
        internal static readonly double MaximumSecondaryOffset = UnitUtils.Convert(1000d, UnitType.Millimeter, UnitType.Meter);
        /// <summary>
        /// The secondary and tertiary minimums are zero, so under the defaults neither offset can
        /// go negative.
        /// </summary>
        internal const double MinimumSecondaryOffset = 0d;
        internal static readonly double MaximumTertiaryOffset = UnitUtils.Convert(1000d, UnitType.Millimeter, UnitType.Meter);
        internal const double MinimumTertiaryOffset = 0d;

        #endregion

        #region Fields

        /// <summary>
        /// The current primary range. It starts at the defaults and is replaced only by
        /// OverridePrimaryLimits.
        /// </summary>
        private double _effectivePrimaryOffsetMinimum;
        private double _effectivePrimaryOffsetMaximum;

        #endregion

        #region Properties

        IBoundedValue<double> IPhasedArrayWedgeOffsetBuilder.Primary => Primary;

        /// <summary>
        /// primary offset (length axis direction); mirror of <see cref="Primary"/>
        /// </summary>
        internal BoundedValue<double> Primary { get; }

        IBoundedValue<double> IPhasedArrayWedgeOffsetBuilder.Secondary => Secondary;

        /// <summary>
        /// Secondary offset (width axis direction); mirror of <see cref="Secondary"/>
        /// </summary>
        internal BoundedValue<double> Secondary { get; }

        IBoundedValue<double> IPhasedArrayWedgeOffsetBuilder.Tertiary => Tertiary;

        /// <summary>
        /// Tertiary offset (height axis direction); mirror of <see cref="Tertiary"/>
        /// </summary>
        internal BoundedValue<double> Tertiary { get; }

        #endregion

        #region Events

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.Changed"/>
        /// </summary>
        public event Action Changed;

        #endregion

        #region Constructors

        /// <summary>
        /// Explicit constructor
        /// </summary>
        public PhasedArrayWedgeOffsetBuilder() {
            // The effective limits are set before Primary is built because its boundary and
            // starting value are read from them.
            _effectivePrimaryOffsetMinimum = MinimumPrimaryOffset;
            _effectivePrimaryOffsetMaximum = MaximumPrimaryOffset;

            BoundedValueBuilder<double> builder = new(".ctor");
            // Primary starts at its maximum, which is the offset closest to zero; secondary and
            // tertiary start at 0. The builder is reset between values so no setting carries over
            // from one to the next.
            Primary = builder.Reset()
                .SetFullBoundary(_effectivePrimaryOffsetMinimum, _effectivePrimaryOffsetMaximum)
                .SetValue(_effectivePrimaryOffsetMaximum)
                .SetCallback(OnPrimaryOffsetChanged)
                .SetFixedResolution(DistanceResolution)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("PhasedArrayWedgeOffsetBuilder.Primary");

            Secondary = builder.Reset()
                .SetFullBoundary(MinimumSecondaryOffset, MaximumSecondaryOffset)
                .SetValue(0d)
                .SetCallback(OnSecondaryOffsetChanged)
                .SetFixedResolution(DistanceResolution)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("PhasedArrayWedgeOffsetBuilder.Secondary");

            Tertiary = builder.Reset()
                .SetFullBoundary(MinimumTertiaryOffset, MaximumTertiaryOffset)
                .SetValue(0d)
                .SetCallback(OnTertiaryOffsetChanged)
                .SetFixedResolution(DistanceResolution)
                .SetUnitType(UnitType.Millimeter)
                .BuildResult("PhasedArrayWedgeOffsetBuilder.Tertiary");
        }

        #endregion

        #region IPhasedArrayWedgeOffsetBuilder implementation

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.OverridePrimaryLimits(double, double)"/>
        /// </summary>
        public void OverridePrimaryLimits(double minimum, double maximum) {
            // Equal bounds are allowed and pin the range to a single value. A maximum below the
            // minimum throws before any field changes.
            if (maximum < minimum) {
                throw new ArgumentException("maximum must be greater or equal to minimum");
            }
            _effectivePrimaryOffsetMinimum = minimum;
            _effectivePrimaryOffsetMaximum = maximum;
            // The new bounds are applied together with the current value, which is passed back in
            // rather than reset to a default.
            Primary.SetValues(_effectivePrimaryOffsetMinimum, _effectivePrimaryOffsetMaximum, Primary.Value);
        }

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.SetWedgeDimensionsLimits(double, double, double)"/>
        /// </summary>
        public void SetWedgeDimensionsLimits(double length, double width, double height) {
            // Length and width must be above zero, but height may be zero, so a flat wedge is
            // accepted.
            if (length <= 0d) {
                throw new ArgumentOutOfRangeException($"{nameof(length)} must be positive non null.");
            }

            if (width <= 0d) {
                throw new ArgumentOutOfRangeException($"{nameof(width)} must be positive non null.");
            }

            if (height < 0d) {
                throw new ArgumentOutOfRangeException($"{nameof(height)} must be positive non null.");
            }

            // Only the lower primary bound follows the length. With an effective minimum of -1 and
            // a length of 0.05, Primary.Minimum becomes -0.05; Primary.Maximum is left unchanged.
            Primary.Minimum = System.Math.Max(_effectivePrimaryOffsetMinimum, -length);

            // The width is split around zero. Because width is positive, -width / 2 is below 0 and
            // Secondary.Minimum stays 0. A width of 0.04 caps Secondary.Maximum at 0.02 unless the
            // 1000 mm default is lower.
            double offsetLimit = width / 2;
            Secondary.Minimum = System.Math.Max(MinimumSecondaryOffset, -offsetLimit);
            Secondary.Maximum = System.Math.Min(MaximumSecondaryOffset, offsetLimit);

            // Only the tertiary maximum follows the height; the tertiary minimum is left as it is.
            Tertiary.Maximum = System.Math.Min(MaximumTertiaryOffset, height);
        }

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.BuildResult"/>
        /// </summary>
        public PhasedArrayWedgeOffset BuildResult() {
            // The result takes the three current values at call time.
            return new PhasedArrayWedgeOffset {
                Primary = Primary.Value,
                Secondary = Secondary.Value,
                Tertiary = Tertiary.Value,
            };
        }

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.Initialize(IPhasedArrayWedgeOffset)"/>
        /// </summary>
        public void Initialize(IPhasedArrayWedgeOffset offset) {
            // A null offset throws before any of the three values is changed.
            if (offset == null) {
                throw new ArgumentNullException(nameof(offset));
            }

            Primary.Value = offset.Primary;
            Secondary.Value = offset.Secondary;
            Tertiary.Value = offset.Tertiary;
        }

        /// <summary>
        /// <see cref="IPhasedArrayWedgeOffsetBuilder.Reset"/>
        /// </summary>
        public void Reset() {
            // Primary returns to the effective maximum, which follows any override. The limits
            // themselves are not touched.
            Primary.Value = _effectivePrimaryOffsetMaximum;
            Secondary.Value = 0d;
            Tertiary.Value = 0d;
        }
        
        /// <summary>
        /// Sets fixed wide bounds that ignore both the dimensions and the effective primary range.
        /// Primary may now reach 0, which the default maximum of -0.000001 excludes.
        /// </summary>
        internal void RemoveLimits() {
            Primary.Minimum = -1d;
            Primary.Maximum = 0d;
            Secondary.Minimum = MinimumSecondaryOffset;
            Secondary.Maximum = 1d;
            Tertiary.Minimum = MinimumTertiaryOffset;
            Tertiary.Maximum = 1d;
        }

        /// <summary>
        /// Checks if the given offset is valid
        /// </summary>
        /// <param name="offset"><see cref="PhasedArrayWedgeOffset"/></param>
        /// <param name="wedgeLength">Wedge length</param>
        /// <param name="wedgeWidth">Wedge width</param>
        /// <param name="wedgeHeight">Wedge height</param>
        /// <returns><c>true</c> if valid; <c>false</c> otherwise</returns>
        public static bool IsValid(IPhasedArrayWedgeOffset offset,
            double wedgeLength = double.MaxValue, double wedgeWidth = double.MaxValue, double wedgeHeight = double.MaxValue) {
            // The default dimensions of double.MaxValue let any finite offset pass the dimension
            // checks, so only the fixed ranges apply.
            return IsValid(offset, wedgeLength, wedgeWidth, wedgeHeight, MinimumPrimaryOffset, MaximumPrimaryOffset);
        }

        /// <summary>
        /// Checks if the given offset is valid
        /// </summary>
        /// <param name="offset"><see cref="PhasedArrayWedgeOffset"/></param>
        /// <param name="wedgeLength">Wedge length</param>
        /// <param name="wedgeWidth">Wedge width</param>
        /// <param name="wedgeHeight">Wedge height</param>
        /// <param name="primaryOffsetOverridenMinimum">Primary offset overriden minimum limit</param>
        /// <param name="primaryOffsetOverridenMaximum">Primary offset overriden maximum limit</param>
        /// <returns><c>true</c> if valid; <c>false</c> otherwise</returns>
        public static bool IsValid(IPhasedArrayWedgeOffset offset,
            double wedgeLength, double wedgeWidth, double wedgeHeight, double primaryOffsetOverridenMinimum, double primaryOffsetOverridenMaximum) {
            if (offset == null) {
                return false;
            }

            // The fixed ranges are checked first: primary against the supplied bounds, secondary
            // and tertiary against their defaults. All bounds are inclusive.
            if (offset.Primary < primaryOffsetOverridenMinimum || offset.Primary > primaryOffsetOverridenMaximum
                || offset.Secondary < MinimumSecondaryOffset || offset.Secondary > MaximumSecondaryOffset
                || offset.Tertiary < MinimumTertiaryOffset || offset.Tertiary > MaximumTertiaryOffset) {
                return false;
            }

            // The primary offset must fit within the length. For example, a primary of -0.03 with
            // a length of 0.025 fails.
            if (System.Math.Abs(offset.Primary) > wedgeLength) {
                return false;
            }

            // The secondary offset must lie within half the width on either side, so a width of
            // 0.02 allows at most 0.01.
            var wedgeOffsetLimit = wedgeWidth / 2;
            if (offset.Secondary < -wedgeOffsetLimit || offset.Secondary > wedgeOffsetLimit) {
                return false;
            }

            // The tertiary offset may equal the height but not exceed it.
            return offset.Tertiary <= wedgeHeight;
        }

        /// <summary>
        /// The callbacks ignore both values and only signal that something changed.
        /// </summary>
        private void OnPrimaryOffsetChanged(double value, double previousValue) {
            RaiseChanged();
        }

        private void OnSecondaryOffsetChanged(double value, double previousValue) {
            RaiseChanged();
        }

        private void OnTertiaryOffsetChanged(double value, double previousValue) {
            RaiseChanged();
        }

        /// <summary>
        /// The null-conditional call means nothing happens when there are no subscribers.
        /// </summary>
        private void RaiseChanged() {
            Changed?.Invoke();
        }

        #endregion
    }
}
