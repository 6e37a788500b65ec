/*
 * Holds a beam's refracted angle and two offsets, with value equality that compares all three
 * doubles exactly through double.Equals, unlike the 1e-14 tolerance the other setup classes pass
 * to Comparison.AreApproximatelyEqual.
 */
using System;
namespace BusinessSetupHistory.V1_0R10.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public double RefractedAngle;
        public double PrimaryOffset;
        public double SecondaryOffset;

        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // double.Equals treats NaN as equal to NaN, so two beams that both hold NaN in a field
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
    }
}
