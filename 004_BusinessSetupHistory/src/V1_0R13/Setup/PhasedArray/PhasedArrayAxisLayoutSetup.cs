using System;

using BusinessSetupHistory.V1_0R13.Setup.Enums;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Describes a layout axis of a transducer.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Gets or sets the casing length.
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Gets or sets the element gap.
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Gets or sets the length of the element.
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Gets or sets the element quantity.
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Gets or sets the reference point.
        /// </summary>
        public double ReferencePoint;

        /// <summary>
        /// Type and ElementQuantity must match exactly. The four lengths, reference point included,
        /// are compared with tolerance 1e-14.
        /// </summary>
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Type.Equals(other.Type) &&
                Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                ElementQuantity.Equals(other.ElementQuantity) &&
                Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        public override bool Equals(object obj)
        {
            // The pattern match accepts this type and derived types, and gives false for null or
            // any other type.
            return obj is PhasedArrayAxisLayoutSetup otherPhasedArrayAxisLayoutSetup && Equals(otherPhasedArrayAxisLayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
