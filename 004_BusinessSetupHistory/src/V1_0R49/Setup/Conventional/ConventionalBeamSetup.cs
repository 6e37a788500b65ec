/*
 * Stores a conventional beam's refracted angle and two offsets, and compares all three exactly,
 * field by field.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using System;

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

            // double.Equals is exact and uses no tolerance. Unlike ==, it treats NaN as equal to
            // NaN, and 0.0 still equals -0.0.
            return this.RefractedAngle.Equals(other.RefractedAngle) &&
                   this.PrimaryOffset.Equals(other.PrimaryOffset) &&
                   this.SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            // as yields null for null or any other type, and the typed Equals turns that into
            // false.
            return this.Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
