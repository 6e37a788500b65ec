using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    /// <summary>
    /// Provides the full information need to know precise values of Ascan report
    /// </summary>
    public class AscanSampleInformation : IEquatable<AscanSampleInformation>
    {
        /// <summary>
        /// 32767 equals short.MaxValue. Note that 10e-9 is 1e-8, not 1e-9. These defaults are the
        /// same values the converter writes.
        /// </summary>
        public int AscanAmplitudeSampleMax = 32767;
        /// <summary>
        /// Defaults to 0. The converter sets -32768 only for Wide rectification.
        /// </summary>
        public int AscanAmplitudeSampleMin;
        public double AscanTimeResolution = 10e-9;

        /// <summary>
        /// Compare AscanSample information
        /// </summary>
        /// <param name="other">the AscanSampleInfo to compare to</param>
        /// <returns>True if identical w/r precision criteria, false otherwise</returns>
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

            // Sample bounds are compared exactly. Time resolution uses Comparison's default
            // tolerance rather than the 1e-14 the other records pass.
            return AscanAmplitudeSampleMin == other.AscanAmplitudeSampleMin &&
                   AscanAmplitudeSampleMax == other.AscanAmplitudeSampleMax &&
                   Comparison.AreApproximatelyEqual(AscanTimeResolution, other.AscanTimeResolution);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Because of this exact type check, an instance of a derived type never equals a base
            // instance, even with identical values.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((AscanSampleInformation)obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
