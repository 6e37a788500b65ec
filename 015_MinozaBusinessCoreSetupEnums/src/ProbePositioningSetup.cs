using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Group all the probe positioning setup for a given setup.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        #region Fields

        public double ScanOffset;

        public double IndexOffset;

        public double SkewAngle;
        #endregion

        #region Methods

        #region IEquatable

        #region Ovverride
        /// <summary>
        /// Override of the virtual method Equals(Object).
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as ProbePositioningSetup);
        }

        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            // Every instance hashes to 0, so instances that compare equal within tolerance always
            // share a hash. Hashed collections then compare each entry with Equals.
            return 0;
        }
        #endregion

        #region IEquatable members

        /// <summary>
        /// Compares 2 ProbePositioningSetup objects.
        /// </summary>
        /// <param name="other"> ProbePositioningSetup object to compare to.</param>
        /// <returns> Return if the 2 ProbePositioningSetup objects are identicals.</returns>
        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // All three values must agree, each within 1e-14.
            return Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14);
        }
        #endregion
        #endregion
        #endregion
    }
}
