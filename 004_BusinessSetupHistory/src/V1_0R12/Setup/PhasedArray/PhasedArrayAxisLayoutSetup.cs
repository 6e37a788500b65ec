/*
 * Describes one axis of a phased-array element layout: its layout type, element count, and the
 * casing length, element gap, element length and reference point. Equality needs Type and
 * ElementQuantity to match exactly and each of the four doubles to match within 1e-14.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.PA.AXIS", "PhasedArray")]
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;

        public double CasingLength;

        public double ElementGap;

        public double ElementLength;

        public int ElementQuantity;

        public double ReferencePoint;

        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only the double measures get a tolerance; ElementQuantity is an exact integer match,
            // so 16 against 16 passes while 16 against 17 fails whatever the lengths.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                   && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            var layout = obj as PhasedArrayAxisLayoutSetup;
            return layout != null && Equals(layout);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
