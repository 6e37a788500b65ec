/*
 * Stores the length and width of a rectangular transducer element, with equality that accepts
 * small numeric differences in either dimension.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalRectangularElementSetup : IEquatable<ConventionalRectangularElementSetup>
    {
        #region Methods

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

            // Both dimensions go through Comparison.AreApproximatelyEqual, so values that differ
            // only within that helper's tolerance still compare equal; ConventionalTransducerSetup
            // compares its RectangularElement through this method.
            return Comparison.AreApproximatelyEqual(Length, other.Length) && Comparison.AreApproximatelyEqual(Width, other.Width);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalRectangularElementSetup && this.Equals(other as ConventionalRectangularElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public double Length;
        public double Width;
    #endregion
    }
}
