using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents the TFMContext Setup
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Unique identifier
        /// </summary>
        public int Identifier;
        /// <summary>
        /// Scan offset used to compute the context grid [mm]
        /// </summary>
        public double ScanOffset;
        /// <summary>
        /// Index offset used to compute the context grid [mm]
        /// </summary>
        public double IndexOffset;
        /// <summary>
        /// Minimal depth offset used to compute the context grid [mm]
        /// </summary>
        public double DepthOffsetIntervalMin;
        /// <summary>
        /// Maximum depth offset used to compute the context grid[mm]
        /// </summary>
        public double DepthOffsetIntervalMax;
        /// <summary>
        /// Gain offset
        /// </summary>
        public double GainOffset;

        /// <summary>
        /// Indicates whether the current <see cref="TotalFocusingMethodContextSetup"/> is equal to another <see cref="TotalFocusingMethodContextSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="TotalFocusingMethodContextSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="TotalFocusingMethodContextSetup"/> is equal to another <see cref="TotalFocusingMethodContextSetup"/>.</returns>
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

            // Identifier must match exactly. The offsets and GainOffset use Comparison's default
            // tolerance.
            return this.Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset) &&
                Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMin, other.DepthOffsetIntervalMin) &&
                Comparison.AreApproximatelyEqual(this.DepthOffsetIntervalMax, other.DepthOffsetIntervalMax) &&
               Comparison.AreApproximatelyEqual(this.GainOffset, other.GainOffset);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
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
            // A derived instance never compares equal to this type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((TotalFocusingMethodContextSetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="TotalFocusingMethodContextSetup"/>.</returns>
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// Clone of the current <see cref="TotalFocusingMethodContextSetup"/> using MemberwiseClone
        /// </summary>
        /// <returns>A clone of the current <see cref="TotalFocusingMethodContextSetup"/></returns>
        public TotalFocusingMethodContextSetup Clone()
        {
            // Every field is a value type, so this shallow copy is independent of the source,
            // including Identifier.
            return this.MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
