/*
 * Holds the rectangles of an uncalibrated area and compares two areas by their rectangle lists, in
 * order, through a private helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R44.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        public List<RectangleSetup> Rectangles = new List<RectangleSetup>();

        public override bool Equals(object obj)
        {
            // The as cast maps null and other types to null, and the typed Equals returns false
            // for that.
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

        /// <summary>
        /// Two null lists match, and a null on either side alone fails. Otherwise SequenceEqual
        /// compares the rectangles in order with their own equality.
        /// </summary>
        private static bool ElementEquals(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null)
            {
                return true;
            }
            if (first != null && second == null || first == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }
    }
}
