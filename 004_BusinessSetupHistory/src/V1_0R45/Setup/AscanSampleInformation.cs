using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    ///     Contains information about the range of sample (of the ascan) on one channel of one context group.
    /// </summary>
    public class AscanSampleInformation : IEquatable<AscanSampleInformation>
    {
        /// <summary>
        ///     Gets or sets the sample value for signal with no amplitude.
        /// </summary>
        public int AscanAmplitudeSampleMin = 0;

        /// <summary>
        ///     Gets or sets the sample value of the full amplitude signal.
        /// </summary>
        public int AscanAmplitudeSampleMax = 32767;

        /// <summary>
        ///     Gets or sets the resolution in time between each sample of the ascan.
        /// </summary>
        public double AscanTimeResolution = 10e-9; // 10 ns

        /// <summary>
        /// Both sample bounds must match exactly. The time resolution uses the library's default
        /// tolerance rather than BusinessSetup.DoublePrecision.
        /// </summary>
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
            return AscanAmplitudeSampleMin == other.AscanAmplitudeSampleMin &&
                   AscanAmplitudeSampleMax == other.AscanAmplitudeSampleMax &&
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

            // The exact runtime types must match. An instance of a derived type is therefore never
            // equal here, unlike the "as" pattern the other setup classes use.
            if (obj.GetType() != this.GetType())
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
