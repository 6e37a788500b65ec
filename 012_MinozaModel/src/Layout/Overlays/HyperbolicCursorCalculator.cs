/*
 * Samples a TOFD time-of-flight hyperbola into X and Y arrays. The caller sets velocity, wedge
 * delay, depth, probe center separation and the X center, then calls ComputeHyperbola. Points are
 * spaced 1 mm apart and span about ±40% of the separation around the center. Each Y value is the
 * travel time of the two sound legs, in microseconds.
 */
using System;
using BaseUtil.Net.Unit;
using static Minoza.Model.Tool.Units;

namespace Minoza.Model.Layout.Overlays
{
    internal class HyperbolicCursorCalculator
    {
        public double[] YCoordinates;
        public double[] XCoordinates;

        /// <summary>
        /// This offset is fixed at zero, so depth enters the formula unchanged.
        /// </summary>
        private static double DistanceBetweenSurfaceAndPcsFlatInMeters => 0;
        private double FortyPercentOfPcs => ConvertMeterToDisplayUnit(PcsInMeters) * 0.4;
        public double MaterialVelocityInMetersPerSecond { get; set; }
        public double WedgeDelayInSeconds { get; set; }
        public double DepthInMeters { get; set; }
        public double PcsInMeters { get; set; }
        public double HyperbolaCenterInDisplayUnit { get; set; }
        /// <summary>
        /// PointQuantity counts the valid leading entries in the public arrays.
        /// </summary>
        public int PointQuantity { get; private set; }

        public HyperbolicCursorCalculator(int pointCapacity)
        {
            XCoordinates = new double[pointCapacity];
            YCoordinates = new double[pointCapacity];
        }

        public void ComputeHyperbola()
        {
            var distanceBetweenPointInDisplayedUnit = ConvertMeterToDisplayUnit(0.001);
            // The ratio does not depend on the display unit. A separation of 50 mm gives 0.4·50/1
            // = 20 half points, so 40 points in total.
            var hyperbolaHalfPointsQuantity = (int)(FortyPercentOfPcs / distanceBetweenPointInDisplayedUnit);
            // If the separation is too small, the method returns early and PointQuantity and the
            // arrays keep their previous result.
            if (hyperbolaHalfPointsQuantity <= 0)
            {
                return;
            }

            PointQuantity = hyperbolaHalfPointsQuantity * 2;
            // The arrays only grow. Array.Resize replaces the public field references, so the new
            // arrays become visible to readers.
            if (PointQuantity > XCoordinates.Length)
            {
                Array.Resize(ref XCoordinates, PointQuantity);
                Array.Resize(ref YCoordinates, PointQuantity);
            }

            for (var pointIndex = 0; pointIndex < hyperbolaHalfPointsQuantity; pointIndex++)
            {
                // Each call fills one mirrored pair: index half−1−i on the left and half+i on the
                // right. For i = 0, both points sit on the center.
                ComputeHyberbolaPointPair(pointIndex, distanceBetweenPointInDisplayedUnit, hyperbolaHalfPointsQuantity);
            }
        }

        private void ComputeHyberbolaPointPair(int pointIndex, double distanceBetweenPointInDisplayedUnit, int hyperbolaHalfPointsQuantity)
        {
            var tFromCenterInScanAxis = pointIndex * distanceBetweenPointInDisplayedUnit;

            var distanceFromProbeCenterInMeter = ConvertDisplayedUnitToMeter(tFromCenterInScanAxis);
            // The wedge delay is added inside ComputeTotalTimeForScanAxisOffset and subtracted
            // here, so Y is the path time alone.
            var totalTimeInMicroseconds = UnitUtils.Convert(ComputeTotalTimeForScanAxisOffset(0, distanceFromProbeCenterInMeter) - WedgeDelayInSeconds, UnitType.Second, UnitType.Microsecond);

            YCoordinates[hyperbolaHalfPointsQuantity - 1 - pointIndex] = totalTimeInMicroseconds;
            XCoordinates[hyperbolaHalfPointsQuantity - 1 - pointIndex] = HyperbolaCenterInDisplayUnit - tFromCenterInScanAxis;

            YCoordinates[hyperbolaHalfPointsQuantity + pointIndex] = totalTimeInMicroseconds;
            XCoordinates[hyperbolaHalfPointsQuantity + pointIndex] = HyperbolaCenterInDisplayUnit + tFromCenterInScanAxis;
        }

        /// <summary>
        /// The time is the sum of two legs from points ±PCS/2 on the probe axis to a point at
        /// lateral offset y and the given depth, divided by velocity. With PCS 0.05 m, depth 0.02
        /// m, y 0 and 5900 m/s, each leg is about 0.0320 m, giving about 10.85 µs plus the wedge
        /// delay.
        /// </summary>
        private double ComputeTotalTimeForScanAxisOffset(double x, double y)
        {
            var halfPcsInMeters = PcsInMeters / 2;

            var xConstructed = Math.Pow(halfPcsInMeters + x, 2);
            var xDestructed = Math.Pow(halfPcsInMeters - x, 2);
            var ySquared = Math.Pow(y, 2);
            var distanceBetweenSurfaceAndPcsCenter2 = Math.Pow(DepthInMeters - DistanceBetweenSurfaceAndPcsFlatInMeters, 2);

            var diagonalTime = (Math.Sqrt(xConstructed + ySquared + distanceBetweenSurfaceAndPcsCenter2) + Math.Sqrt(xDestructed + ySquared + distanceBetweenSurfaceAndPcsCenter2)) / MaterialVelocityInMetersPerSecond;
            var totalTimeInSeconds = WedgeDelayInSeconds + diagonalTime;
            return totalTimeInSeconds;
        }

        /// <summary>
        /// The display unit comes from Tool.Units.Instance.DistanceUnitType, which is read on every
        /// call.
        /// </summary>
        private static double ConvertDisplayedUnitToMeter(double value)
        {
            return value * UnitUtils.GetConversionFactor(Instance.DistanceUnitType.Value, UnitType.Meter);
        }

        private static double ConvertMeterToDisplayUnit(double distanceInMeter)
        {
            return distanceInMeter * UnitUtils.GetConversionFactor(UnitType.Meter, Instance.DistanceUnitType.Value);
        }
    }
}
