using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Represents a sizing point
    /// </summary>
    public class SizingPointSetup : IEquatable<SizingPointSetup>
    {
        /// <summary>
        /// Gets or sets the x coordinate of the point
        /// </summary>
        public Double Time;

        /// <summary>
        /// Gets or sets the y coordinate of the point
        /// </summary>
        public Double Value;

        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(SizingPointSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Unlike most setups here, which pass 1e-14, no tolerance argument is given, so the
            // Comparison default applies. Time is compared before Value, and a mismatch in Time
            // skips the Value check.
            return Comparison.AreApproximatelyEqual(Time, other.Time) &&
                   Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj) => Equals(obj as SizingPointSetup);

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current System.Object.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
