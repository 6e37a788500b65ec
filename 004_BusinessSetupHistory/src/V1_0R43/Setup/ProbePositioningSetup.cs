/*
 * Holds a connector identifier, scan and index offsets, a skew angle and a receiver flag, and
 * compares two instances by value. The identifier and the flag must match exactly, and the three
 * doubles go through Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        public uint ConnectorIdentifier;

        public double ScanOffset;

        public double IndexOffset;

        public double SkewAngle;

        public bool IsReceiver;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// An argument of any other type becomes null through the as cast, which the typed Equals
        /// turns into false.
        /// </summary>
        public override bool Equals(object other)
            => Equals(other as ProbePositioningSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
