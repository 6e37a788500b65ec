using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.TotalFocusingMethod
{
    /// <summary>
    /// A single focusing context: its scan and index position, a depth range and a gain offset.
    /// Every field is a value type.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        public int Identifier;
        public double ScanOffset;
        public double IndexOffset;
        public double DepthOffsetIntervalMin;
        public double DepthOffsetIntervalMax;
        public double GainOffset;

        /// <summary>
        /// Determines whether the specified <see cref="TotalFocusingMethodContextSetup"/> is equal to the current <see cref="TotalFocusingMethodContextSetup"/>.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Identifier must match exactly. The measured offsets use
            // Comparison.AreApproximatelyEqual with its default tolerance.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                   Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
                   Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// A shallow copy is a full copy here because all fields are value types. The Identifier is
        /// kept.
        /// </summary>
        public TotalFocusingMethodContextSetup Clone()
        {
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
