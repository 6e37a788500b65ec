/*
 * Holds a rectangular element's length and width, and treats two instances as equal when both
 * dimensions agree within 1e-14 as judged by Comparison.AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R4.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each dimension must match its counterpart, so swapping Length and Width, such as 10
            // by 5 against 5 by 10, makes the instances unequal.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            var o = other as ConventionalRectangularElementSetup;
            return o != null && Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
