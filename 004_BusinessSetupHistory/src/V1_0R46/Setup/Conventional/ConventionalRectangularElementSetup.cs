/*
 * Stores a rectangular element's length and width. Two elements are equal when both sizes agree
 * within 1e-14, as judged by AreApproximatelyEqual.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        public double Length;
        public double Width;

        public bool Equals(ConventionalRectangularElementSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            return Length.AreApproximatelyEqual(other.Length, 1e-14) &&
                   Width.AreApproximatelyEqual(other.Width, 1e-14);
        }

        public override bool Equals(object other)
        {
            // The type pattern returns false for null or for any other type before the typed
            // Equals is reached.
            return other is ConventionalRectangularElementSetup otherRectangularSetup && Equals(otherRectangularSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
