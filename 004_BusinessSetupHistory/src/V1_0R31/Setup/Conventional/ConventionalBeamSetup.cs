/*
 * Holds a conventional beam's refracted angle and two offsets and defines exact value equality on
 * them. The object overload casts with as, so null or any other type compares unequal.
 */
using System;

namespace BusinessSetupHistory.V1_0R31.Setup.Conventional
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

            // This is an exact double comparison with no tolerance, so 30.0 and 30.0000001 differ.
            // double.Equals treats NaN as equal to NaN.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                   PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        /// <summary>
        /// A non-beam argument turns into null here, and the typed Equals rejects it at its first
        /// check.
        /// </summary>
        public override bool Equals(Object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
