/*
 * Holds a conventional beam's refracted angle and two offsets, and compares two beams field by
 * field. Unlike most setups here, the doubles are compared exactly with double.Equals, not within
 * a tolerance.
 */
using System;
namespace BusinessSetupHistory.V1_0R46.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        #region Overrides

        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // double.Equals treats NaN as equal to NaN, so two beams whose fields are both NaN
            // still compare equal.
            return RefractedAngle.Equals(other.RefractedAngle) &&
                   PrimaryOffset.Equals(other.PrimaryOffset) &&
                   SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        public double RefractedAngle;
        public double PrimaryOffset;
        public double SecondaryOffset;
    }
}
