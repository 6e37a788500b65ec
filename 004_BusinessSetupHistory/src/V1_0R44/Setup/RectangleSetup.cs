/*
 * Holds the four edges of a rectangle and treats two rectangles as equal when each edge matches
 * within 1E-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R44.Setup
{
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        public override bool Equals(object obj)
        {
            return Equals(obj as RectangleSetup);
        }

        public bool Equals(RectangleSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // No ordering between edges is enforced; Left may exceed Right and the comparison
            // still proceeds edge by edge.
            return
                Left.AreApproximatelyEqual(other.Left, 1E-14) &&
                Right.AreApproximatelyEqual(other.Right, 1E-14) &&
                Top.AreApproximatelyEqual(other.Top, 1E-14) &&
                Bottom.AreApproximatelyEqual(other.Bottom, 1E-14);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
