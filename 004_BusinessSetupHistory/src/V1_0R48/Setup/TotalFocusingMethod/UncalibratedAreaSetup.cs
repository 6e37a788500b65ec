/*
 * Stores the rectangles that mark uncalibrated areas and supports copying and value comparison.
 * Clone rebuilds the list from each rectangle's own Clone. Equality goes through
 * AreRectanglesEqual, which compares the two lists in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        /// <summary>
        /// Rectangles that represent uncalibrated areas.
        /// </summary>
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        public UncalibratedAreaSetup Clone()
        {
            // Rectangles must not be null here, since Select on a null list throws
            // ArgumentNullException.
            return new UncalibratedAreaSetup
            {
                Rectangles = Rectangles.Select(r => r.Clone()).ToList()
            };
        }

        public bool Equals(UncalibratedAreaSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return AreRectanglesEqual(Rectangles, other.Rectangles);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UncalibratedAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant keeps equal instances hashed alike whatever their rectangles, so hashed
            // collections fall back on Equals.
            return 0;
        }

        private static bool AreRectanglesEqual(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            // Two null lists count as equal, while a null list against a non-null one does not.
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            // The lists must have the same count, and each pair must be equal under the
            // rectangle's default equality, in order; two lists holding the same rectangles in
            // swapped order are unequal.
            return first.SequenceEqual(second);
        }
    }
}
