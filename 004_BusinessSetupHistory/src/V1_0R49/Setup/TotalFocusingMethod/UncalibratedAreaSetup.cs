/*
 * Holds the rectangles that make up an uncalibrated area in a total focusing method group. It
 * compares them by value in order, and its Clone copies each rectangle through the rectangle's own
 * Clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        public UncalibratedAreaSetup Clone()
        {
            // Select is called on Rectangles directly, so the list must not be null here; it
            // starts as an empty list.
            return new UncalibratedAreaSetup
            {
                Rectangles = Rectangles.Select(r => r.Clone()).ToList()
            };
        }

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

            return AreRectanglesEqual(this.Rectangles, other.Rectangles);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UncalibratedAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal areas hashing alike under the value-based Equals.
            return 0;
        }

        /// <summary>
        /// Two null lists match and one null list does not; otherwise the rectangles compare in
        /// order by their own Equals.
        /// </summary>
        private static bool AreRectanglesEqual(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }
    }
}
