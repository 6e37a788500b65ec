/*
 * Describes one axis of a phased array layout: layout type, casing length, element gap and length,
 * element count and reference point. Equals compares the type and element count exactly, and the
 * four lengths through Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

/// <summary>
/// Phasers 3rd V1_0R31 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    using Enums;

    /// <summary>
    /// class for defining the phased array axis layout setup
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// 0 is the enum's default value, whichever member that names.
        /// </summary>
        public PhasedArrayAxisLayoutType Type = 0;

        public double CasingLength = 0;

        public double ElementGap = 0;

        public double ElementLength = 0;

        public int ElementQuantity = 0;

        public double ReferencePoint = 0;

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

            // && stops at the first mismatch, so later fields are not compared once one differs.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 0.00000000000001) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 0.00000000000001) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 0.00000000000001);
        }

        /// <summary>
        /// Null and non-matching types both fail the as cast and return false without reaching the
        /// typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objectToCompare = obj as PhasedArrayAxisLayoutSetup;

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
