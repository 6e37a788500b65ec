/*
 * Holds a probe's scan offset, index offset and skew angle. Two positionings are equal when all
 * three agree within 1e-14 through Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        #region Members

        public double ScanOffset;
        public double IndexOffset;
        public double SkewAngle;

        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        /// <summary>
        /// The hash is constant, so it can never disagree with the approximate Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
