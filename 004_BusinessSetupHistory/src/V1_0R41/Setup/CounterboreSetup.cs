/*
 * Describes a counterbore by its type and slope dimensions and matches two counterbores by type,
 * then by approximately equal slope values.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;
using System;

namespace BusinessSetupHistory.V1_0R41.Setup
{
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        #region IEquatable Members

        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type == other.Type &&
                   SlopeOffset.AreApproximatelyEqual(other.SlopeOffset) &&
                   SlopeWidth.AreApproximatelyEqual(other.SlopeWidth) &&
                   SlopeHeight.AreApproximatelyEqual(other.SlopeHeight);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type is hashed because the slope values match within a tolerance and can differ
        /// between equal instances.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        #endregion IEquatable Members
    }
}
