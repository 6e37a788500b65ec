/*
 * Describes a counterbore by its type and its slope offset, width and height. Equality matches the
 * type exactly and the three slope values within BusinessSetup.DoublePrecision.
 */
using System;
using BusinessSetupHistory.V1_0R3.Setup.Enums;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> CounterboreSetup reference. </param>
        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Type == other.Type &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            // Only the exactly compared type is hashed, because nearly equal slope values could
            // hash differently. As a result, counterbores that differ only in their slopes share a
            // hash.
            return Type.GetHashCode();
        }
    }
}
