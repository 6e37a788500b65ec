/*
 * Describes one axis of a phased-array element layout: the layout type, casing length, element
 * gap, element length, element quantity and reference point. Equals matches the type and quantity
 * exactly and the four doubles within 1E-14; hashing is left to the base object.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
{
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

            // Stops in field order, so a differing Type returns false before any double is
            // compared.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1E-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1E-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1E-14);
        }

        public override bool Equals(object obj)
        {
            var asPhasedArrayAxisLayout = obj as PhasedArrayAxisLayoutSetup;
            // A null or another type fails the cast and gives false.
            return asPhasedArrayAxisLayout != null && Equals(asPhasedArrayAxisLayout);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
