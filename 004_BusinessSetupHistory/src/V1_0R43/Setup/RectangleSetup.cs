/*
 * Holds the four edges of a rectangle as doubles and compares two rectangles edge by edge through
 * Comparison.AreApproximatelyEqual with a 1e-14 tolerance argument.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R43.Setup
{
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        public double Left;

        public double Right;

        public double Top;

        public double Bottom;

        /// <summary>
        /// Any argument that is not a RectangleSetup becomes null through the as cast, so the typed
        /// Equals returns false for it.
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as RectangleSetup);

        public bool Equals(RectangleSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14)
                && Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14)
                && Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14)
                && Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
