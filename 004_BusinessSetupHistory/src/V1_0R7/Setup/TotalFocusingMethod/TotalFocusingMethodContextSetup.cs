namespace BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a TotalFocusingMethod context setup
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// TotalFocusingMethod context identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// TotalFocusingMethod context scan offset
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// TotalFocusingMethod context index offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// TotalFocusingMethod context depth offset interval min
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// TotalFocusingMethod context depth offset interval max
        /// </summary>
        public double DepthOffsetIntervalMax;

        /// <summary>
        /// TotalFocusingMethod context gain offset
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier must match exactly; the five doubles must lie within Comparison's default
            // tolerance.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // With an exact type check, a derived-class instance is never equal.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            // Setups that are approximately equal therefore always share a hash code.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>context setups</returns>
        public TotalFocusingMethodContextSetup Clone()
        {
            // All fields are values, so the memberwise copy shares nothing with the source. The
            // group's Clone relies on this for its contexts.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
