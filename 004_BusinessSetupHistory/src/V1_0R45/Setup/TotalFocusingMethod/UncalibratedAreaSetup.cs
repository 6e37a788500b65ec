/*
 * Describes an uncalibrated area as a list of rectangles; two areas are equal when their rectangle
 * lists match in order, each rectangle within 1e-14 per coordinate.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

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
            return ElementEquals(this.Rectangles, other.Rectangles);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two null lists match and exactly one null list fails, whichever side it is on. Otherwise
        /// SequenceEqual needs the same count and pairwise-equal rectangles, so [r1, r2] and [r2,
        /// r1] differ.
        /// </summary>
        private static bool ElementEquals(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if ((first != null && second == null) || first == null)
            {
                return false;
            }
            return first.SequenceEqual(second);
        }
    }
}
