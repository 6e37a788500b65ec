/*
 * Stores the diameter of a round transducer element and compares two elements by that single value
 * within tolerance.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalRoundElementSetup : IEquatable<ConventionalRoundElementSetup>
    {
        #region Methods

        public bool Equals(ConventionalRoundElementSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The one field decides equality; ConventionalTransducerSetup reaches this method
            // through object.Equals on its RoundElement, so a null element on both transducers
            // also counts as a match there.
            return Comparison.AreApproximatelyEqual(Diameter, other.Diameter);
        }

        public override bool Equals(object other)
        {
            return other is ConventionalRoundElementSetup && this.Equals(other as ConventionalRoundElementSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

        public double Diameter;
        #endregion
    }
}
