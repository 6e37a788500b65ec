/*
 * Holds one box gate, made of an identifier, an enabled flag, a threshold and depth and index
 * bounds, and compares two gates by value. Id and Enabled must match exactly, and the five doubles
 * within a 1e-14 tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup.TotalFocusingMethod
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

            // Id is checked first, so gates with different identifiers differ whatever their
            // bounds.
            return Id == other.Id
                   && Enabled == other.Enabled
                   && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                   && Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                   && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The as cast turns null and other types into null, which the typed Equals rejects
            // with false.
            return Equals(obj as BoxGateSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
