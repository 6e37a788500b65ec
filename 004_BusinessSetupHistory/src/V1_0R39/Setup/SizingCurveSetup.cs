using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    /// <summary>
    /// Represents a sizing curve
    /// </summary>
    public class SizingCurveSetup : IEquatable<SizingCurveSetup>
    {
        /// <summary>
        /// Gets or sets the list of sampled points
        /// </summary>
        public List<SizingPointSetup> Points = new List<SizingPointSetup>();

        /// <summary>
        /// Gets or sets the index of section to which belongs the curve
        /// </summary>
        public Int32 SectionIndex;

        #region IEquatable
        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(SizingCurveSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // SectionIndex is checked first because it is cheap. Points are compared in list
            // order, so the same samples stored in a different order are unequal. SequenceEqual
            // throws if either Points list is null, and lists of different length are unequal.
            return SectionIndex == other.SectionIndex &&
                   Points.SequenceEqual(other.Points);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj) => Equals(obj as SizingCurveSetup);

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
