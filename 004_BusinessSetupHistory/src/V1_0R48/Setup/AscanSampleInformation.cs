/*
 * Describes the A-scan sample range and time resolution of a V1_0R48 setup; the integer bounds are
 * compared exactly and the resolution approximately.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class AscanSampleInformation : IEquatable<AscanSampleInformation>
    {
        public int AscanAmplitudeSampleMin;
        /// <summary>
        /// A new instance spans 0 to 32767 with a 1e-08 time resolution until code or
        /// deserialization replaces these values.
        /// </summary>
        public int AscanAmplitudeSampleMax = 32767;
        public double AscanTimeResolution = 1.0e-08;

        public bool Equals(AscanSampleInformation other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No tolerance is passed here, so the resolution check uses the tolerance of the
            // two-argument Comparison.AreApproximatelyEqual overload.
            return AscanAmplitudeSampleMin.Equals(other.AscanAmplitudeSampleMin) &&
                   AscanAmplitudeSampleMax.Equals(other.AscanAmplitudeSampleMax) &&
                   Comparison.AreApproximatelyEqual(AscanTimeResolution, other.AscanTimeResolution);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type is required, so a derived instance is never equal through
            // this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AscanSampleInformation)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
