/*
 * Computes a plate wedge delay with the same formula as PlateTofdCalibrations, but with every
 * input passed in and units named in the parameters.
 */
using System;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    internal static class TofdWedgeDelayCalculator
    {
        /// <summary>
        /// Calculates the wedge delay on a plate.
        /// </summary>
        public static double CalculatePlateWedgeDelay(double actualPositionInMicroseconds, double targetPositionInMeters, double initialWedgeDelayInMicroseconds,
            double probeCenterSeparationInMeters, double materialVelocityInMetersPerSecond)
        {
            // 2e6 combines the two legs of the path with the conversion from seconds to
            // microseconds. Example: separation 0.06 m, depth 0, 5900 m/s subtracts 10.17 µs.
            return actualPositionInMicroseconds + initialWedgeDelayInMicroseconds -
                   2e6 * Math.Sqrt(Math.Pow(probeCenterSeparationInMeters / 2, 2) + Math.Pow(targetPositionInMeters, 2)) / materialVelocityInMetersPerSecond;
        }
    }
}
