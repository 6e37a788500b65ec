/*
 * Holds a wedge offset as three doubles, primary, secondary and tertiary, and compares offsets
 * component by component. Both wedge setup types compare their Offset through this class.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
    public class PhasedArrayWedgeOffsetSetup : IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        public double Primary;
        public double Secondary;
        public double Tertiary;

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

            // No tolerance is passed here, so AreApproximatelyEqual applies whatever it uses when
            // none is given, not the explicit 1e-14 used elsewhere in these setups.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary) &&
                   Comparison.AreApproximatelyEqual(Secondary, other.Secondary) &&
                   Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        public override bool Equals(object obj)
        {
            var otherSetup = obj as PhasedArrayWedgeOffsetSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
