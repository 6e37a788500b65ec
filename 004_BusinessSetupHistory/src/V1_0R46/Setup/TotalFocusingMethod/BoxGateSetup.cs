/*
 * Holds a box gate for the total focusing method: an id, an enable flag, a threshold, and depth
 * and index bounds. Id and flag must match exactly, and the threshold and all four bounds must
 * match within 1e-14.
 */
namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    using System;

    using BaseUtil.Net.Math;

    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        public int Id;
        public bool Enabled;
        public double Threshold;
        public double DepthStart;
        public double DepthEnd;
        public double IndexStart;
        public double IndexEnd;

        public bool Equals(BoxGateSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The exact id and flag checks come first, so a mismatch there skips the five
            // tolerance comparisons.
            return Id == other.Id && Enabled == other.Enabled &&
                   Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) &&
                   Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BoxGateSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
