/*
 * Holds the layout of phased-array elements along one axis: its layout type, casing and element
 * sizes, element count and a reference point. Equals matches the enum and the element count
 * exactly and compares each double within the 1e-14 tolerance passed to the math helper.
 */
using System;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;

namespace BusinessSetupHistory.V1_0R37.Setup.PhasedArray
{
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        /// <summary>
        /// Compared exactly, unlike the lengths around it, which only need to agree within the
        /// tolerance.
        /// </summary>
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

            // The && chain stops at the first mismatch, so a differing Type returns false before
            // any tolerance check runs.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayAxisLayoutSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
