/*
 * Holds a conventional beam's refracted angle and two offsets, and compares two beams field by
 * field.
 */
using System;

namespace BusinessSetupHistory.V1_0R0.Setup.Conventional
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

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // double.Equals needs an exact match with no tolerance; unlike ==, it counts two NaN
            // values as equal.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                   PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            // A null or non-beam argument becomes null through as, and the typed overload returns
            // false.
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
