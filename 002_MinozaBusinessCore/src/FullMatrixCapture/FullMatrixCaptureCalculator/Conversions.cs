using System;

namespace Minoza.BusinessCore.FullMatrixCapture.FullMatrixCaptureCalculator
{
    public static class Conversions
    {
        /// <summary>
        /// Converts the length of a circular segment to an angle in degrees
        /// </summary>
        /// <param name="segment">Length of the circular segment</param>
        /// <param name="radius">Radius of the circle</param>
        /// <returns>Angle in degrees</returns>
        public static double ConvertCircularSegmentToAngle(double segment, double radius)
        {
            // Arc length over radius gives radians, and 180/π converts to degrees. For example,
            // segment 31.4159 with radius 10 gives about 180 degrees. A radius of zero gives
            // infinity or NaN.
            return 180.0 * segment / (Math.PI * radius);
        }
    }
}
