/*
 * Holds the primary, secondary and tertiary offsets of a wedge, and compares each of them through
 * Comparison.AreApproximatelyEqual.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// class for defining the dual wedge offset setup
    /// </summary>
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary = 0;

        public double Secondary = 0;

        public double Tertiary = 0;

        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // This uses the two-argument overload, so the tolerance is whatever that overload
            // applies, not the 1e-14 passed explicitly in the sibling setups. && stops at the
            // first axis that differs.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayWedgeOffsetSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
