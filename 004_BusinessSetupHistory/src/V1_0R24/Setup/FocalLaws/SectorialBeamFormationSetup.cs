/*
 * Describes a sectorial scan: first and last refracted angles with their step, the first element
 * and aperture, and a focus depth with its type. Equality folds every field test into one flag.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.FocalLaws
{
	public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
	{
		public double FirstBeamRefractedAngle;
		public double LastBeamRefractedAngle;
		public double BeamRefractedAngleStep;
		public int  FirstElement;
		public int ElementAperture;
		public double FocusDepth;

		public FocusingDepthType FocusingDepthType;
		
		public bool Equals(SectorialBeamFormationSetup other)
		{
			// The flag starts true so each &= can only clear it; unlike &&, this evaluates every
			// comparison even after one fails.
			var result = true;
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;

			// The three angles and the focus depth use the library's approximate test, while the
			// element values and the depth type must match exactly.
			result &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle);
			result &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle);
			result &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep);
			
			result &= FirstElement.Equals(other.FirstElement);
			result &= ElementAperture.Equals(other.ElementAperture);

			result &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
			
			result &= FocusingDepthType.Equals(other.FocusingDepthType);
			
			return result;
		}
		
		public override bool Equals(object other)
		{
			return Equals(other as SectorialBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
