/*
 * Holds a conventional beam's refracted angle and two offsets, and treats two beams as equal when
 * all three values match.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R21.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public double RefractedAngle;
        public double PrimaryOffset;
        public double SecondaryOffset;

        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // The same instance returns true at once, before any field is compared.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Doubles are compared exactly here with no tolerance, unlike the phased-array setups.
            // double.Equals treats NaN as equal to NaN.
            return RefractedAngle.Equals(other.RefractedAngle) && PrimaryOffset.Equals(other.PrimaryOffset) && SecondaryOffset.Equals(other.SecondaryOffset);
        }

        /// <summary>
        /// The as cast turns null or an object of another type into null, which the typed overload
        /// then rejects with false.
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
