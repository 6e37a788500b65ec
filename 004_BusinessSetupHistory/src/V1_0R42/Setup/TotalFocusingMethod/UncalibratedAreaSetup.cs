/*
 * Holds a list of rectangles describing an uncalibrated area. Two areas are equal when both
 * rectangle lists are null, or when the lists hold equal rectangles in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        /// <summary>
        /// The as cast turns any object of another type into null, which Equals then rejects;
        /// unlike the group classes, derived types are accepted here.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as UncalibratedAreaSetup);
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

            return ElementEquals(Rectangles, other.Rectangles);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        private static bool ElementEquals(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null)
            {
                return true;
            }

            // This is reached only when the lists are not both null, so it returns false when
            // exactly one list is null.
            if (first != null && second == null || first == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }

        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();
    }
}
