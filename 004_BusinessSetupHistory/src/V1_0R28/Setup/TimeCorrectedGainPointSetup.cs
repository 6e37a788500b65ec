/*
 * A single time and gain pair on a gain curve, compared approximately.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class TimeCorrectedGainPointSetup : System.IEquatable<TimeCorrectedGainPointSetup>
    {
        public double Time;

        public double Gain;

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

            // No tolerance is passed, so Comparison.AreApproximatelyEqual applies its own default
            // instead of the 1e-14 that the geometry setups pass explicitly.
            return Comparison.AreApproximatelyEqual(Time, other.Time) && Comparison.AreApproximatelyEqual(Gain, other.Gain);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as TimeCorrectedGainPointSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
