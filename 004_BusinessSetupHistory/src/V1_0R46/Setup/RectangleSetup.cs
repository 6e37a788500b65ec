/*
 * Holds a rectangle as four edge values, with a copy method and equality that accepts a 1e-14
 * tolerance on each edge.
 */
namespace BusinessSetupHistory.V1_0R46.Setup
{
    using System;

    using BaseUtil.Net.Math;

    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        /// <summary>
        /// All four fields are doubles, so the copy shares no state with the source and later edits
        /// to either stay independent.
        /// </summary>
        public RectangleSetup Clone()
        {
            return new RectangleSetup
                       {
                           Left = Left,
                           Right = Right,
                           Top = Top,
                           Bottom = Bottom
                       };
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

            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as RectangleSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps rectangles whose edges match within the tolerance on the same
            // hash code, which any hash built from the edge values could break.
            return 0;
        }
    }
}
