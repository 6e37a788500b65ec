using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Wedge Offset Setup.
    /// </summary>
    /// <remarks>
    /// The offset are measured from the primary side of the element (0) to the primary side of the wedge.
    /// </remarks>
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        /// <summary>
        /// Gets or sets the primary offset.
        /// </summary>
        public double Primary;

        /// <summary>
        /// Gets or sets the secondary offset.
        /// </summary>
        public double Secondary;

        /// <summary>
        /// Gets or sets the tertiary offset.
        /// </summary>
        public double Tertiary;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // All three offsets use the library's default tolerance, not the 1e-14 used by the
            // wedges that hold this offset.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayWedgeOffsetSetup otherPhasedArrayWedgeOffsetSetup && Equals(otherPhasedArrayWedgeOffsetSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
