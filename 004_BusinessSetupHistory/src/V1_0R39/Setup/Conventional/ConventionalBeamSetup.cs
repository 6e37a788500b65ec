/*
 * Holds a refracted angle and two offsets of a conventional beam, and treats two beams as equal
 * only when all three doubles match exactly.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public Double RefractedAngle;
        public Double PrimaryOffset;
        public Double SecondaryOffset;

        public Boolean Equals(ConventionalBeamSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // double.Equals applies no tolerance, unlike the wedge types, and it counts NaN equal
            // to NaN.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                    PrimaryOffset.Equals(other.PrimaryOffset) &&
                    SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override Boolean Equals(Object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
