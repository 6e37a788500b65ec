/*
 * Defines a compound beam formation as an element range with an aperture, a refracted-angle sweep
 * from a first to a last angle by a step, and a focus depth with its depth type. Equality compares
 * the angles and the focus depth approximately, and the integers and the depth type exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.FocalLaws
{
	public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
	{
		public int FirstElement;
		public int LastElement;
		public int ElementAperture;
		
		public double FirstBeamRefractedAngle;
		public double LastBeamRefractedAngle;
		public double BeamRefractedAngleStep;
		public double FocusDepth;
		
		public FocusingDepthType FocusingDepthType;

		public bool Equals(CompoundBeamFormationSetup other)
		{
			var result = true;

			if (ReferenceEquals(other, null)) return false;
			if (ReferenceEquals(this, other)) return true;

			// The &= chain evaluates every comparison instead of stopping at the first mismatch;
			// the result is the same as with &&.
			result &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle);
			result &= Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle);
			result &= Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep);
			
			result &= FirstElement.Equals(other.FirstElement);
			result &= LastElement.Equals(other.LastElement);
			result &= ElementAperture.Equals(other.ElementAperture);

			result &= Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth);
			result &= FocusingDepthType.Equals(other.FocusingDepthType);

			return result;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CompoundBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Doubles are left out so that values Equals treats as approximately equal still
				// hash alike. For elements 0 to 15 with aperture 16: 0*397^15 = 15, then 15*397^16
				// = 5955^16 = 5971, before the depth type is mixed in.
				var hash = FirstElement;
				hash = (hash * 397) ^ LastElement;
				hash = (hash * 397) ^ ElementAperture;
				hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
				return hash;
			}
		}
	}
}
