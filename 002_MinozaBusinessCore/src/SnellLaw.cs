/*
 * Computes Snell's-law limits for a wedge, in degrees. It gives the least velocity for a given
 * largest angle, and the largest refracted angle for two velocities. Invalid input throws
 * ArgumentException.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore
{
    static class SnellLaw
    {
        public const double EpsilonAngle = 5E-324;

        /// <summary>
        /// Returns wedgeVelocity times the absolute sine of the angle, so the angle's sign does not
        /// matter; e.g. 2000 at 30 or -30 degrees gives 1000.
        /// </summary>
        public static double GetMinimumVelocityAccordingToSnellLaw(double wedgeVelocity, double largestAngle)
        {
            if(largestAngle > 90 || largestAngle < -90)
                throw new ArgumentException("Angle should be between -90 and 90 degrees");

            if (wedgeVelocity <= 0)
                throw new ArgumentException("Wedge Velocity should be positive");

            return wedgeVelocity*Math.Abs(Math.Sin(AngleConversion.ConvertDegreesToRadians(largestAngle)));
        }

        public static double GetMaxRefractedAngleAccordingToSnellLaw(double wedgeVelocity, double totalVelocity)
        {
            if (wedgeVelocity <= 0 || totalVelocity <= 0)
                throw new ArgumentException("Velocities should be positive");

            // A wedge no faster than the total would give asin a ratio of 1 or more, so 90 is
            // returned instead; e.g. wedge 2000, total 1000 gives 30 degrees.
            return (wedgeVelocity <= totalVelocity)
                ? 90
                : AngleConversion.ConvertRadiansToDegrees(Math.Asin(totalVelocity/wedgeVelocity));
        }
    }
}
