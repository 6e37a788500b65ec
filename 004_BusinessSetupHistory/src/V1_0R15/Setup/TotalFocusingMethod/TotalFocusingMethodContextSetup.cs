using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One context inside a TFM group. All its fields are value types, so Clone gives a fully
    /// separate copy.
    /// </summary>
    public class TotalFocusingMethodContextSetup : System.IEquatable<TotalFocusingMethodContextSetup>
    {
        #region Fields

        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        #endregion

        #region Methods

        /// <inheritdoc />
        /// <summary>
        ///     Determines whether TFM's ContextSetups object are equal to another one.
        /// </summary>
        /// <param name="other">The other ContextSetup object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Identifier must match exactly, while the offsets match within Comparison's default
            // tolerance.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                   && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                   && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Determines whether TFM's ContextSetup is equal to another object.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The types must match exactly, so an instance of a derived type never equals a base
            // one.
            if (obj.GetType() != GetType())
                return false;
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Returns the hash code for TFM ContextSetup.
        /// </summary>
        /// <returns> The hash code</returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        ///     Clones this instance.
        /// </summary>
        /// <returns>A new clone instance.</returns>
        public TotalFocusingMethodContextSetup Clone()
        {
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
        #endregion
    }
}
