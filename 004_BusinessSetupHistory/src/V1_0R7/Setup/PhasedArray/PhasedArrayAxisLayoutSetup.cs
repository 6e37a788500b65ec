namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    using System;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R7.Setup.Enums;

    /// <summary>
    /// Class describing a phased array axis layout setup
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : IEquatable<PhasedArrayAxisLayoutSetup>
    {
        /// <summary>
        /// Axis layout type
        /// </summary>
        public PhasedArrayAxisLayoutType Type;

        /// <summary>
        /// Casing length
        /// </summary>
        public double CasingLength;

        /// <summary>
        /// Element gap
        /// </summary>
        public double ElementGap;

        /// <summary>
        /// Element length
        /// </summary>
        public double ElementLength;

        /// <summary>
        /// Element quantity
        /// </summary>
        public int ElementQuantity;

        /// <summary>
        /// Reference point
        /// </summary>
        public double ReferencePoint;

        #region IEquatable Implementation
        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // Type and ElementQuantity must match exactly; the four lengths only need to lie
            // within 1e-14.
            return Type.Equals(other.Type) &&
                   Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14) &&
                   ElementQuantity.Equals(other.ElementQuantity) &&
                   Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            var otherShoe = obj as PhasedArrayAxisLayoutSetup;
            // The cast yields null for other types, and the typed overload is reached only for a
            // real instance.
            return otherShoe != null && Equals(otherShoe);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
