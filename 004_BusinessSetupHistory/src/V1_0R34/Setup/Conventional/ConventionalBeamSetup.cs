/*
 * Holds a conventional beam's refracted angle and two offsets and compares all three by exact
 * value.
 */
using System;

namespace BusinessSetupHistory.V1_0R34.Setup.Conventional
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

			// This is a reference comparison, because this class defines no == operator.
			if (this == other)
				return true;

			// double.Equals is exact but, unlike ==, treats NaN as equal to NaN; for example, two
			// beams whose angles are both NaN compare equal.
			return (RefractedAngle.Equals(other.RefractedAngle)
			        && PrimaryOffset.Equals(other.PrimaryOffset)
			        && SecondaryOffset.Equals(other.SecondaryOffset));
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
