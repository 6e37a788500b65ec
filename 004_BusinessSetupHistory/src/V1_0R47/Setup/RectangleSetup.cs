/*
 * Stores a rectangle as four edge coordinates. It offers an independent copy and compares
 * rectangles edge by edge within 1e-14.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R47.Setup
{
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        #region Property

        public double Left;
        public double Right;
        public double Top;
        public double Bottom;

        #endregion

        #region Clone

        /// <summary>
        /// All four fields are doubles, so the copy shares no state with the source, and later
        /// edits to either side stay separate.
        /// </summary>
        public RectangleSetup Clone()
        {
            return new RectangleSetup { Left = Left, Right = Right, Top = Top, Bottom = Bottom };
        }

        #endregion

        #region IEquatable

        public bool Equals(RectangleSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }


            return Comparison.AreApproximatelyEqual(Left, other.Left, 1e-14)
                   && Comparison.AreApproximatelyEqual(Right, other.Right, 1e-14)
                   && Comparison.AreApproximatelyEqual(Top, other.Top, 1e-14)
                   && Comparison.AreApproximatelyEqual(Bottom, other.Bottom, 1e-14);
        }
        public override bool Equals(object obj) { return Equals(obj as RectangleSetup); }
        /// <summary>
        /// The edges match only within a tolerance, so any hash derived from their values could
        /// split equal rectangles; a constant avoids that.
        /// </summary>
        public override int GetHashCode() { return 0; }

        #endregion
    }
}
