/*
 * Describes a counterbore by its type and by slope offset, width and height. The slope values
 * compare within DoublePrecision, while the type must match exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;
        public bool Equals(CounterboreSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return
                Type == other.Type &&
                Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other) => Equals(other as CounterboreSetup);

        /// <summary>
        /// Hashes only Type, the one field Equals compares exactly, so approximately equal
        /// counterbores share a hash code.
        /// </summary>
        public override int GetHashCode() => Type.GetHashCode();
    }
}
