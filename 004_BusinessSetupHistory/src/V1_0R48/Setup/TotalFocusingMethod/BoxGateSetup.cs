using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Rectangular gate in depth and index offset (mm).
    /// </summary>
    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        /// <summary>
        /// Gate identifier
        /// </summary>
        public int Id;

        /// <summary>
        /// Gate enabled
        /// </summary>
        public bool Enabled;

        /// <summary>
        /// Gate threshold
        /// </summary>
        public double Threshold;

        /// <summary>
        /// Gate start depth (mm)
        /// </summary>
        public double DepthStart;

        /// <summary>
        /// Gate end depth (mm)
        /// </summary>
        public double DepthEnd;

        /// <summary>
        /// Gate start index offset (mm)
        /// </summary>
        public double IndexStart;

        /// <summary>
        /// Gate end index offset (mm)
        /// </summary>
        public double IndexEnd;

        public bool Equals(BoxGateSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Id and Enabled must match exactly. The threshold and the four bounds are compared
            // within an explicit tolerance of 1e-14, not the call's default.
            return Id == other.Id && Enabled == other.Enabled && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14) && Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14) && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14) && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14) && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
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
