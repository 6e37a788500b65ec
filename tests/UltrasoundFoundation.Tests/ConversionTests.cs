/*
 * Checks that times are turned into distances with path and angle corrections through
 * UltrasoundUnitConverter and ConversionUtils. Double values must round-trip, while integral
 * values come out as whole numbers. A target unit that cannot be reached must be refused.
 */
using System;
using BaseUtil.Net.Unit;
using UltrasoundFoundation;
using UltrasoundFoundation.Unit;
using Xunit;

namespace UltrasoundFoundation.Tests
{
    public class ConversionTests
    {
        /// <summary>
        /// The source is a full-path time in microseconds with no angle correction, and the target
        /// is half-path. The speed is 5.92 mm/µs and the angle 60 degrees.
        /// </summary>
        private static UltrasoundUnitConverter<double> FullTimeTo(UnitType target, AngleCorrectionType angleCorrection) =>
            new UltrasoundUnitConverter<double>(UnitType.Microsecond, PathCorrectionType.Full, AngleCorrectionType.None,
                target, PathCorrectionType.Half, angleCorrection, 5.92, UnitType.MillimeterPerMicrosecond, 60, UnitType.Degree);

        [Fact]
        public void FullPathTimeBecomesHalfPathDistanceAndTrueDepth()
        {
            // 10 µs × 5.92 gives 59.2 mm for the full path, and halving it gives 29.6.
            Assert.Equal(29.6, FullTimeTo(UnitType.Millimeter, AngleCorrectionType.None).Convert(10), 9);
            var trueDepth = FullTimeTo(UnitType.Millimeter, AngleCorrectionType.TrueDepth);
            // True depth also multiplies by cos 60°, so 29.6 × 0.5 = 14.8, and ConvertBack maps
            // 14.8 back to 10.
            Assert.Equal(14.8, trueDepth.Convert(10), 9);
            Assert.Equal(10, trueDepth.ConvertBack(14.8), 9);
            // 1 µs × 5.92 / 2 gives 2.96, and the angle of 0 radians leaves it unchanged.
            Assert.Equal(2.96, ConversionUtils.Convert(1.0, UnitType.Microsecond, PathCorrectionType.Full, AngleCorrectionType.None,
                UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.None, 5.92, UnitType.MillimeterPerMicrosecond, 0.0, UnitType.Radian), 9);

            Assert.False(ConversionUtils.IsConversionPossible(UnitType.Millimeter, UnitType.Decibel));
            // The constructor throws NotSupportedException, so no converter object exists for this
            // pair.
            Assert.Throws<NotSupportedException>(() => FullTimeTo(UnitType.Decibel, AngleCorrectionType.None));
        }

        [Fact]
        public void IntegralValuesAreConvertedWithTheWholeFactor()
        {
            // Halving 7 gives 3, with the half dropped.
            Assert.Equal(3, ConversionUtils.Convert(7, PathCorrectionType.Full, PathCorrectionType.Half));
            // 10 × cos 60° = 5.
            Assert.Equal(5, ConversionUtils.Convert(10, AngleCorrectionType.None, AngleCorrectionType.TrueDepth, 60, UnitType.Degree));
            Assert.Equal(5, ConversionUtils.Convert(10, UnitType.Millimeter, PathCorrectionType.Full, AngleCorrectionType.None,
                UnitType.Millimeter, PathCorrectionType.Half, AngleCorrectionType.None, 6, UnitType.MillimeterPerMicrosecond, 0, UnitType.Degree));
            // 1500 mm is 1.5 m, which comes out as 1.
            Assert.Equal(1, ConversionUtils.Convert(1500, UnitType.Millimeter, UnitType.Meter, 6, UnitType.MillimeterPerMicrosecond));
        }
    }
}
