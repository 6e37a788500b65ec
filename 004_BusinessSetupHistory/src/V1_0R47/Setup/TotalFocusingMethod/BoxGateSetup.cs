/*
 * Defines a gate bounded in depth and index with a threshold, identified by Id and switched by
 * Enabled. Equality checks Id and Enabled exactly and the five doubles within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class BoxGateSetup : IEquatable<BoxGateSetup>
    {
        public int Id;
        public bool Enabled;
        public double Threshold;
        public double DepthStart;
        public double DepthEnd;
        public double IndexStart;
        public double IndexEnd;

        #region IEquatable

        public bool Equals(BoxGateSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Enabled is part of equality, and the bounds are still compared when a gate is
            // disabled. Two disabled gates with different boxes are therefore unequal.
            var isEqual =
                Id == other.Id
                    && Enabled == other.Enabled
                    && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                    && Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14)
                    && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14)
                    && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                    && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
            return isEqual;
        }
        public override bool Equals(object obj) { return Equals(obj as BoxGateSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
        #endregion
    }
}
