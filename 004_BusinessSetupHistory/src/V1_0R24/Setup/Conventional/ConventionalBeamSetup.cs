/*
 * Records a refracted angle with primary and secondary offsets, compared field by field with exact
 * double equality rather than a tolerance. The object overload casts with as, so any other type
 * compares unequal.
 */
using System;

namespace BusinessSetupHistory.V1_0R24.Setup.Conventional
{
	public class ConventionalBeamSetup : IEquatable<ConventionalBeamSetup>
	{
		public double RefractedAngle;
		public double PrimaryOffset;
		public double SecondaryOffset;
		
		public bool Equals(ConventionalBeamSetup other)
		{
			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;
			
			return RefractedAngle.Equals(other.RefractedAngle) && PrimaryOffset.Equals(other.PrimaryOffset) && SecondaryOffset.Equals(other.SecondaryOffset);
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
