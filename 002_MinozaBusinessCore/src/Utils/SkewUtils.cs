using System;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Probe;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// Tests on probe skew angles, in degrees. Angles are taken modulo 360, so -90 is 270.
    /// 90 is the default pulser skew and 270 the default receiver skew; 180 and 270 face the
    /// opposite way of 0 and 90, and count as inverted.
    /// </summary>
    public static class SkewUtils
    {
        private const double Tolerance = 1e-6;

        public static bool IsSkew0(double probeSkew)
        {
            return IsSkew(probeSkew, 0);
        }

        public static bool IsSkew90(double probeSkew)
        {
            return IsSkew(probeSkew, 90);
        }

        public static bool IsSkew180(double probeSkew)
        {
            return IsSkew(probeSkew, 180);
        }

        public static bool IsSkew270(double probeSkew)
        {
            return IsSkew(probeSkew, 270);
        }

        public static bool IsSkew0Or180(double probeSkew)
        {
            return IsSkew0(probeSkew) || IsSkew180(probeSkew);
        }

        public static bool IsSkew90Or270(double probeSkew)
        {
            return IsSkew90(probeSkew) || IsSkew270(probeSkew);
        }

        /// <summary>
        /// At 90 or 270 the beam travels along the index axis.
        /// </summary>
        public static bool IsIndexAligned(double probeSkew)
        {
            return IsSkew90Or270(probeSkew);
        }

        public static bool IsProbeInverted(double probeSkew)
        {
            return IsSkew180(probeSkew) || IsSkew270(probeSkew);
        }

        /// <summary>
        /// 0 and 180 are members of <see cref="ProbeSkewAngle"/> like 90 and 270.
        /// </summary>
        /// <summary>
        /// The probe skew may change outside analysis, and only for a formation that is neither TOFD,
        /// TFM nor linear at zero (each of which is tied to its skew).
        /// </summary>
        public static bool DoesConfigurationAllowSkewChanges(bool isFormationTofd, bool isFormationTfm, bool isFormationLinearAtZero, bool isInAnalysis)
        {
            return !isFormationTofd && !isFormationTfm && !isFormationLinearAtZero && !isInAnalysis;
        }

        public static bool IsSkew0Or180Supported()
        {
            return true;
        }

        /// <summary>
        /// A skew is supported when it is one of the <see cref="ProbeSkewAngle"/> values.
        /// </summary>
        public static bool IsSkewSupported(double probeSkew)
        {
            return IsSkew90Or270(probeSkew) || (IsSkew0Or180Supported() && IsSkew0Or180(probeSkew));
        }

        public static bool AreOpposite(double firstSkew, double secondSkew)
        {
            return IsSkew(firstSkew - secondSkew, 180);
        }

        public static WedgeOrientation GetWedgeOrientation(double probeSkew)
        {
            return IsProbeInverted(probeSkew) ? WedgeOrientation.Reversed : WedgeOrientation.Normal;
        }

        /// <exception cref="ArgumentOutOfRangeException">The skew is not 0, 90, 180 or 270.</exception>
        public static ProbeSkewAngle ToEnum(this double probeSkew)
        {
            foreach (ProbeSkewAngle angle in Enum.GetValues(typeof(ProbeSkewAngle)))
            {
                if (IsSkew(probeSkew, (double)angle))
                {
                    return angle;
                }
            }

            throw new ArgumentOutOfRangeException(nameof(probeSkew), probeSkew, "Skew must be 0, 90, 180 or 270.");
        }

        private static bool IsSkew(double probeSkew, double expected)
        {
            double difference = ((probeSkew - expected) % 360 + 360) % 360;
            return difference < Tolerance || 360 - difference < Tolerance;
        }
    }
}
