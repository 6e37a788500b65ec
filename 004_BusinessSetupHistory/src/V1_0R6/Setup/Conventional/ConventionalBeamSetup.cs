/*
 * Holds a conventional beam's refracted angle and two offsets and compares them field by field.
 * Unlike most setups here, the three doubles compare exactly through double.Equals, so values that
 * differ only in the last bit, such as 0.1 + 0.2 and 0.3, count as unequal.
 */
using System;

namespace BusinessSetupHistory.V1_0R6.Setup.Conventional
{
    public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
    {
        public double RefractedAngle;

        public double PrimaryOffset;

        public double SecondaryOffset;

        public bool Equals(ConventionalBeamSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return RefractedAngle.Equals(other.RefractedAngle)
                && PrimaryOffset.Equals(other.PrimaryOffset)
                && SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            // The as cast turns a null or differently typed argument into null, which the typed
            // overload rejects.
            return Equals(obj as ConventionalBeamSetup);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
