/*
 * Checks that UltrasoundNumericProperty shows a bounded time value as a corrected distance and
 * writes changes back to that time. It also checks that the shown value stays the same when the
 * time is re-expressed in another unit.
 */
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using UltrasoundFoundation.Presentation;
using UltrasoundFoundation.Value;
using Xunit;

namespace UltrasoundFoundation.Tests
{
    public class PresentationTests
    {
        /// <summary>
        /// Builds a value bounded to 0..1000 with unlimited resolution, held in a local accessor.
        /// </summary>
        private static UltrasoundBoundedValue<double> Make(double value, UnitType unit) =>
            new UltrasoundBoundedValue<double>(new FullBoundary<double>(0, 1000), new UnlimitedResolution<double>(),
                new LocalValueAccessor<double>(value), new LocalValueAccessor<bool>(false), unit, new DebugInformation(0));

        [Fact]
        public void PropertyShowsFullPathTimeAsTrueDepth()
        {
            var time = Make(10, UnitType.Microsecond);
            var property = new UltrasoundNumericProperty<double>(time, Make(5.92, UnitType.MillimeterPerMicrosecond),
                Make(60, UnitType.Degree), new[] { 1.0 }, UnitType.Millimeter, PathCorrectionType.Half,
                AngleCorrectionType.TrueDepth, null);
            // 10 µs × 5.92 / 2 × cos 60° = 14.8 mm.
            Assert.Equal(14.8, property.Value, 9);

            property.Value = 29.6;
            // Writing 29.6 mm reverses the chain: 29.6 / 0.5 × 2 / 5.92 = 20 µs.
            Assert.Equal(20, time.Value, 9);

            time.SetUnit(UnitType.Millimeter, 5.92, UnitType.MillimeterPerMicrosecond);
            time.SetPathCorrection(PathCorrectionType.Half);
            // 20 µs as a half-path distance is 20 × 5.92 / 2 = 59.2 mm.
            Assert.Equal(59.2, time.Value, 9);
            // Since 59.2 × cos 60° = 29.6, the property still shows what was written.
            Assert.Equal(29.6, property.Value, 9);
        }
    }
}
