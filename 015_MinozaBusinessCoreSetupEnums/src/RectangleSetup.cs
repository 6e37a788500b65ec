using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using System;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// Represents a rectangle.
    /// </summary>
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        #region Fields

        /// <summary>
        /// Left side of the rectangle.
        /// </summary>
        public double Left;

        /// <summary>
        /// Right side of the rectangle.
        /// </summary>
        public double Right;

        /// <summary>
        /// Top side of the rectangle.
        /// </summary>
        public double Top;

        /// <summary>
        /// Bottom side of the rectangle.
        /// </summary>
        public double Bottom;
        #endregion

        #region Method

        /// <summary>
        /// Clone this instance of a rectangle.
        /// </summary>
        public RectangleSetup Clone()
        {
            // All fields are doubles, so the copy shares no state with the original.
            return new RectangleSetup { Left = Left, Right = Right, Top = Top, Bottom = Bottom };
        }

        #region IEquatable
        /// <summary>
        /// Compares 2 RectangleSetup objects.
        /// </summary>
        public bool Equals(RectangleSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Each side is compared on its own within 1e-14. Left/Right and Top/Bottom are not
            // reordered first, so a flipped rectangle compares different.
            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14)
                && Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14)
                && Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14)
                && Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }
        /// <summary>
        /// Override obj Equals(Object).
        /// </summary>
        public override bool Equals(object obj) => Equals(obj as RectangleSetup);
        /// <summary>
        /// Override of the virtual method GetHashCode.
        /// </summary>
        public override int GetHashCode()
        {
            // A constant hash keeps rectangles that are equal within tolerance in the same bucket.
            return 0;
        }
        #endregion
        #endregion
    }
}
