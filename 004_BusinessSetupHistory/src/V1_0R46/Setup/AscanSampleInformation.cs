/*
 * Describes the A-scan amplitude sample range and time resolution of a group, with value equality
 * over all three fields.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class AscanSampleInformation: IEquatable<AscanSampleInformation>
    {
        public int AscanAmplitudeSampleMin;

        /// <summary>
        /// The upper sample bound defaults to short.MaxValue, 32767, and the lower bound to 0, the
        /// default of an int.
        /// </summary>
        public int AscanAmplitudeSampleMax = short.MaxValue;

        /// <summary>
        /// 10e-9 is ten times 1e-9, that is 1e-8 as a double.
        /// </summary>
        public double AscanTimeResolution = 10e-9;
        
        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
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

            // The sample bounds are integers and are compared exactly; only the time resolution
            // goes through the approximate comparison, with that method's default tolerance.
            return AscanAmplitudeSampleMin == other.AscanAmplitudeSampleMin
                   && AscanAmplitudeSampleMax == other.AscanAmplitudeSampleMax
                   && Comparison.AreApproximatelyEqual(AscanTimeResolution, other.AscanTimeResolution);
        }

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="obj"></param>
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
            // Requires the exact same runtime type, so a derived instance never equals a base
            // instance through this overload.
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
