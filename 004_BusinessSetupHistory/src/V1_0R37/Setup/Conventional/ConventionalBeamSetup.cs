/*
 * Holds a beam's refracted angle and two offsets and gives it value equality, where all three
 * doubles must match exactly rather than within a tolerance.
 */
using System;

namespace BusinessSetupHistory.V1_0R37.Setup.Conventional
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

            // double.Equals is exact, so 30.0 and 30.0000000001 differ, while two NaN values count
            // as equal here, unlike with the == operator.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                   PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        // [Optimization] Comphreensive over-ride GetHashCode not required
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
