/*
 * A conventional beam's refracted angle and two offsets, equal to another only when all three
 * doubles match exactly through double.Equals, with no tolerance.
 */
using System;

namespace BusinessSetupHistory.V1_0R19.Setup.Conventional
{
	[Serializable]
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

            return RefractedAngle.Equals(other.RefractedAngle)
                && PrimaryOffset.Equals(other.PrimaryOffset)
                && SecondaryOffset.Equals(other.SecondaryOffset);
        }

        public override bool Equals(object obj)
        {
            // Null or another type fails the as-cast, and the typed Equals then returns false;
            // ContextGroupSetup passes null here when the other group has no conventional beam.
            return Equals(obj as ConventionalBeamSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
