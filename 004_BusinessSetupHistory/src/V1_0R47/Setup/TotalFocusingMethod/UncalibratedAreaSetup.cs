/*
 * Describes an uncalibrated area as a list of rectangles, with a clone that copies each rectangle
 * and equality that depends on rectangle order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class UncalibratedAreaSetup : IEquatable<UncalibratedAreaSetup>
    {
        /// <summary>
        /// Starts empty. Clone calls Select on it, so it must not be null when cloning.
        /// </summary>
        public List <RectangleSetup> Rectangles = new List<RectangleSetup> ();

        #region Clone

        public UncalibratedAreaSetup Clone()
        {
            // Each rectangle is cloned into a new list, so changes to the copy's rectangles leave
            // the source's untouched.
            return new UncalibratedAreaSetup
            {
                Rectangles = Rectangles.Select(r => r.Clone()).ToList()
            };
        }

        #endregion

        #region Equatable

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

        public override bool Equals(object obj)
        {
            return Equals(obj as UncalibratedAreaSetup);
        }

        public override int GetHashCode()
        {
            // A constant value, consistent with the list-based Equals.
            return 0;
        }
        #endregion

        #region Private
        /// <summary>
        /// Two null lists match and one null does not; otherwise rectangles are compared pairwise
        /// in order.
        /// </summary>
        private static bool AreRectanglesEqual(IReadOnlyList<RectangleSetup> first, IReadOnlyList<RectangleSetup> second)
        {
            if (first == null && second == null)
                return true;

            if (first == null || second == null)
                return false;

            return first.SequenceEqual(second);
        }

        #endregion
    }
}
