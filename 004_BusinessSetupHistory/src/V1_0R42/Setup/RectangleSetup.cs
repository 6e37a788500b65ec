/*
 * Stores the four edges of a rectangle and compares two rectangles edge by edge within 1e-14. The
 * hash is the reference-based one inherited from object.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    /// <summary>
    /// isOk: 2021-08-11.
    /// </summary>
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        public override bool Equals(object obj)
        {
            // A null argument, or one that is not a RectangleSetup, becomes null under the as cast
            // and compares unequal.
            return Equals(obj as RectangleSetup);
        }

        public bool Equals(RectangleSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // Edges are matched by name, and no ordering between Left and Right or between Top and
            // Bottom is enforced. A rectangle with those edges swapped is therefore unequal unless
            // their values coincide.
            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14)
                   && Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14)
                   && Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14)
                   && Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }

        public override int GetHashCode()
        {
            // Suppresses resharper warning.
            return base.GetHashCode();
        }
    }
}
