/*
 * Describes a counterbore by its type and its slope offset, width and height. Two are equal when
 * the type matches and each slope value lies within BusinessSetup.DoublePrecision.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type &&
                   Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                   Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Hashes only Type, the one field compared exactly, so instances that Equals accepts
        /// always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
    }
}
