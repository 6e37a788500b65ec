/*
 * Holds one counterbore's type and its slope offset, width and height, with value equality: the
 * type is compared exactly and the three slope values within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create Counterbore setup element
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        public Enums.CounterboreType Type;
        public double SlopeOffset;
        public double SlopeWidth;
        public double SlopeHeight;

        #region IEquatable implementation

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
            return
                Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, 1e-14) &&
                Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, 1e-14) &&
                Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as CounterboreSetup);
        }

        /// <summary>
        /// Only Type feeds the hash; the slope values are compared with a tolerance, and leaving
        /// them out keeps equal objects on the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }
        #endregion
    }
}
