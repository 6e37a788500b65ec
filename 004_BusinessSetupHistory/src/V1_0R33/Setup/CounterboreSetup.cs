#region

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// CounterboreSetup Class
    /// </summary>
    public class CounterboreSetup : IEquatable<CounterboreSetup>
    {
        #region Fields

        public CounterboreType Type;

        /// <summary>
        /// The slope offset in millimeter
        /// </summary>
        public double SlopeOffset;

        /// <summary>
        /// The slope width in millimeter
        /// </summary>
        public double SlopeWidth;

        /// <summary>
        /// The slope height in millimeter
        /// </summary>
        public double SlopeHeight;

        #endregion

        #region Methods

        /// <summary>
        /// Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(CounterboreSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Type must match exactly. The slope offset, width and height must agree within
            // DoublePrecision, in millimeters.
            return ReferenceEquals(this, other) || (Type == other.Type
                                                    && Comparison.AreApproximatelyEqual(SlopeOffset, other.SlopeOffset, BusinessSetup.DoublePrecision)
                                                    && Comparison.AreApproximatelyEqual(SlopeWidth, other.SlopeWidth, BusinessSetup.DoublePrecision)
                                                    && Comparison.AreApproximatelyEqual(SlopeHeight, other.SlopeHeight, BusinessSetup.DoublePrecision));
        }

        public override bool Equals(object other)
        {
            // Null or any other type fails the as cast and compares unequal.
            return Equals(other as CounterboreSetup);
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        #endregion
    }
}
