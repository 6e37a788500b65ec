using System;
using BusinessSetupHistory.V1_0R25.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Phased array axis layout setup
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Probe active elements length
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Gap between two elements
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Element length
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Element count
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Distance between element reference point and front face of the probe
        /// </summary>
        public double ReferencePoint;

        /// <summary>
        /// Type and ElementQuantity must match exactly. Every length and offset is compared with an
        /// explicit 1e-14 tolerance.
        /// </summary>
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Type.Equals(other.Type)
                && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14)
                && Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                && ElementQuantity.Equals(other.ElementQuantity)
                && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// A null argument, or one of another type, turns into null through the as-cast and yields
        /// false.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as PhasedArrayAxisLayoutSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
