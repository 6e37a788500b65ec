using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// Layout of one probe axis, used as a transducer's PrimaryAxis or SecondaryAxis.
    /// </summary>
    public class PhasedArrayAxisLayoutSetup : System.IEquatable<PhasedArrayAxisLayoutSetup>
    {
        #region Fields

        public PhasedArrayAxisLayoutType Type;
        public double CasingLength;
        public double ElementGap;
        public double ElementLength;
        public int ElementQuantity;
        public double ReferencePoint;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayAxisLayout is equal to another PhasedArrayAxisLayout.
        /// </summary>
        /// <param name="other">The other PhasedArrayAxisLayoutSetup.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayAxisLayoutSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Lengths and the reference point compare within 1e-14, while Type and ElementQuantity
            // must match exactly.
            return Type.Equals(other.Type)
                   && Comparison.AreApproximatelyEqual(CasingLength, other.CasingLength, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementGap, other.ElementGap, 1e-14) &&
                   Comparison.AreApproximatelyEqual(ElementLength, other.ElementLength, 1e-14)
                   && ElementQuantity.Equals(other.ElementQuantity)
                   && Comparison.AreApproximatelyEqual(ReferencePoint, other.ReferencePoint, 1e-14);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Derived types pass the is check, so a subclass instance can equal a base one.
            return obj is PhasedArrayAxisLayoutSetup layout && Equals(layout);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        ///     The hash code
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
