using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Uncalibrated area
    /// </summary>
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        /// <summary>
        /// Gets or sets the list of RECTANGLE.
        /// </summary>
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        /// <summary>
        /// Clones this instance and creates a new instance containing a copy of the values.
        /// </summary>
        /// <returns>A new instance.</returns>
        public UncalibratedAreaSetup Clone()
        {
            // Each rectangle is cloned, so the copy owns both its list and its items. Rectangles
            // must be non-null here, because Select throws on a null source.
            return new UncalibratedAreaSetup
            {
                Rectangles = Rectangles.Select(r => r.Clone()).ToList()
            };
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
        public bool Equals(UncalibratedAreaSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return AreRectanglesEqual(Rectangles, other.Rectangles);
        }

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast accepts derived types and turns any other object into null, which the
            // typed Equals reports as unequal.
            return Equals(obj as UncalibratedAreaSetup);
        }

        /// <summary>
        /// Gets a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data
        /// structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // A constant hash stays consistent with any Equals, at the cost of putting every
            // instance in one bucket.
            return 0;
        }

        /// <summary>
        /// Controls the equality of rectangles.
        /// </summary>
        /// <param name="first">First rectangle.</param>
        /// <param name="second">Second rectangle.</param>
        /// <returns>true if equal otherwise false.</returns>
        private static bool AreRectanglesEqual(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            // both are null => then equal
            if (first == null && second == null)
            {
                return true;
            }

            // Null and an empty list are not equal: null vs [] is false, while [] vs [] is true.
            if (first == null || second == null)
            {
                return false;
            }

            // Order matters, and items compare through RectangleSetup equality.
            return first.SequenceEqual(second);
        }
    }
}
