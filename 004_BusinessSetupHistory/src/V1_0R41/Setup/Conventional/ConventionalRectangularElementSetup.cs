/*
 * Stores the length and width of a rectangular transducer element and compares them with
 * Comparison.AreApproximatelyEqual at a 1e-14 tolerance instead of exact ==.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R41.Setup.Conventional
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

            // Both dimensions must pass, so a difference in either one alone makes the elements
            // unequal.
            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            return (other is ConventionalRectangularElementSetup setup) && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
