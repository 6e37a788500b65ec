/*
 * Holds the refracted angle and two offsets of one conventional beam and compares them field by
 * field.
 */
using System;
namespace BusinessSetupHistory.V1_0R41.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public double RefractedAngle;
        public double PrimaryOffset;
        public double SecondaryOffset;

        #region IEquatable<ConventionalBeamSetup>
        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // double.Equals is exact here, with no tolerance, unlike the approximate comparisons
            // in the neighbouring setups; it also treats two NaN values as equal.
            return RefractedAngle.Equals(other.RefractedAngle)
                   && PrimaryOffset.Equals(other.PrimaryOffset)
                   && SecondaryOffset.Equals(other.SecondaryOffset);
        }
        #endregion

        /// <summary>
        /// Null or any object that is not a ConventionalBeamSetup becomes null through as, so it
        /// compares unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
