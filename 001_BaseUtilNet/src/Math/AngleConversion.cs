using System;

namespace BaseUtil.Net.Math
{
    /// <summary>
    /// angle conversion between degrees and radians
    /// </summary>
    public static class AngleConversion
    {
        /// <summary>
        /// the float value of pi.
        /// </summary>
        public static readonly float PI_FLOAT = 3.14159265f;

      /// <summary>
        /// converts an angle in degrees into an angle in radians
        /// </summary>
        /// <param name="angleInDegrees"></param> Angle value in degrees.
        public static Double ConvertDegreesToRadians(this Double angleInDegrees)
        {
            // Multiplies by PI/180. Example: 180 degrees gives PI.
            return (System.Math.PI / 180) * angleInDegrees;
        }

        /// <summary>
        /// converts an angle in radians into an angle in degrees
        /// </summary>
        /// <param name="angleInRadians"></param> Angle value in radian.
        public static Double ConvertRadiansToDegrees(this Double angleInRadians)
        {
            // Example: PI radians gives 180 degrees.
            return (angleInRadians * 180/ System.Math.PI);
        }

         /// <summary>
        /// converts an angle in degrees into an angle in radians
        /// </summary>
        /// <param name="angleInDegrees"></param> Angle value in degrees.
        public static float ConvertDegreesToRadians(float angleInDegrees)
        {
            // Uses the float constant, so the result carries single precision. Example: 90f gives
            // about 1.5707964f.
            return (PI_FLOAT / 180) * angleInDegrees;
        }

        /// <summary>
        /// converts an angle in radians into an angle in degrees
        /// </summary>
        /// <param name="angleInRadians"></param> Angle value in radian.
        public static float ConvertRadiansToDegrees(float angleInRadians)
        {
            // The result carries single precision from the float constant.
            return (angleInRadians * 180 / PI_FLOAT);
        }
    }
}
