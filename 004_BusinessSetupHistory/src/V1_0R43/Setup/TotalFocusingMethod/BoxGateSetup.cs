/*
 * Holds one box gate, with an identifier, an enabled flag, a threshold and depth and index bounds,
 * and compares two gates by value. Id and Enabled must match exactly, and the five doubles go
 * through Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    /// <summary>
    /// TotalFocusingMethodContextGroupSetups.Clone copies gates by naming each of these seven
    /// fields. A field added here must also be added there, or clones lose it.
    /// </summary>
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
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Id == other.Id
                && Enabled == other.Enabled
                && Comparison.AreApproximatelyEqual(Threshold, other.Threshold, 1e-14)
                && Comparison.AreApproximatelyEqual(DepthStart, other.DepthStart, 1e-14)
                && Comparison.AreApproximatelyEqual(DepthEnd, other.DepthEnd, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexStart, other.IndexStart, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexEnd, other.IndexEnd, 1e-14);
        }

        public override bool Equals(object obj) => Equals(obj as BoxGateSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
