/*
 * Holds the length and width of a rectangular transducer element. Two elements are equal when both
 * dimensions agree within a 1e-14 tolerance through BaseUtil's Comparison helper.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R7.Setup.Conventional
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

            return Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14);
        }

        /// <summary>
        /// A null or non-element argument fails the as cast and returns false. Otherwise the typed
        /// overload decides.
        /// </summary>
        public override bool Equals(object other)
        {
            ConventionalRectangularElementSetup element;
            element = other as ConventionalRectangularElementSetup;
            return element != null && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
