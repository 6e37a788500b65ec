using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup
{
    /// <summary>
    /// Axis-aligned rectangle given by its X and Y bounds. Top is the minimum Y, so Y grows from
    /// Top down to Bottom.
    /// </summary>
    public class RectangleSetup : IEquatable<RectangleSetup>
    {
        /// <summary>
        /// Minimum X coordinate of the rectangle
        /// </summary>
        public double Left;

        /// <summary>
        /// Maximum X coordinate of the rectangle
        /// </summary>
        public double Right;

        /// <summary>
        /// Minimum Y coordinate of the rectangle
        /// </summary>
        public double Top;

        /// <summary>
        /// Maximum Y coordinate of the rectangle
        /// </summary>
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
            // All four bounds pass 1e-14 as the tolerance to Comparison.AreApproximatelyEqual. A
            // null argument is unequal.
            return Comparison.AreApproximatelyEqual(this.Left, other.Left, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Right, other.Right, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Top, other.Top, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Bottom, other.Bottom, 1e-14);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
