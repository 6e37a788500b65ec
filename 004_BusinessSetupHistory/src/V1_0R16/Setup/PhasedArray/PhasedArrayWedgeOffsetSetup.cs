using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray
{
    /// <summary>
    /// Three offsets of a wedge, shared by the single and dual wedge setups.
    /// </summary>
    public class PhasedArrayWedgeOffsetSetup : System.IEquatable<PhasedArrayWedgeOffsetSetup>
    {
        #region Fields

        public double Primary;
        public double Secondary;
        public double Tertiary;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayWedgeOffset is equal to another PhasedArrayWedgeOffset.
        /// </summary>
        /// <param name="other">
        ///     The other PhasedArrayWedgeOffsetSetup.
        /// </param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayWedgeOffsetSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // This uses Comparison's default tolerance, unlike the wedges, which hold their own
            // lengths to 1e-14.
            return Comparison.AreApproximatelyEqual(Primary, other.Primary)
                   && Comparison.AreApproximatelyEqual(Secondary, other.Secondary)
                   && Comparison.AreApproximatelyEqual(Tertiary, other.Tertiary);
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayWedgeOffsetSetup setup && Equals(setup);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
