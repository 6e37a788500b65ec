/*
 * Holds the left, right, top and bottom edges of a rectangle, with a copy method and a value
 * equality that compares each edge within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup
{
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        #region Members

        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        #endregion

        #region Public methods

        /// <summary>
        /// Copies the four doubles into a new instance, so later changes to either rectangle leave
        /// the other untouched.
        /// </summary>
        public RectangleSetup Clone()
        {
            return new RectangleSetup { Left = Left, Right = Right, Top = Top, Bottom = Bottom };
        }

        public bool Equals(RectangleSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RectangleSetup);
        }

        /// <summary>
        /// Returns the same value for every instance, which stays consistent with the
        /// tolerance-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
