using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Point de correction du gain en fonction du temps.
    /// </summary>
    public class TimeCorrectedGainPointSetup : IEquatable<TimeCorrectedGainPointSetup>
    {
        /// <summary>
        /// Temps du point [ns].
        /// </summary>
        public double Time;
        
        /// <summary>
        /// Gain du point [dB].
        /// </summary>
        public double Gain;

        /// <inheritdoc />
        public bool Equals(TimeCorrectedGainPointSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Time and Gain use Comparison's default tolerance, not the 1e-14 passed explicitly in
            // the geometry setups.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
