/*
 * Describes a compound beam formation: an element range and aperture, a sweep of refracted angles
 * from first to last in fixed steps, and a focus depth with its depth type. Equals compares the
 * doubles within 1e-14 and the integers and the enum exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.FocalLaws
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
			bool bResult = true;

			if (other == null)
				return false;

			if (this == other)
				return true;

			return 
				bResult
				&& Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
				&& Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
				&& Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
				&& FirstElement == other.FirstElement
				&& LastElement == other.LastElement
				&& ElementAperture == other.ElementAperture
				&& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				&& FocusingDepthType == other.FocusingDepthType;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CompoundBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			unchecked
			{
				// Angles and depth stay out of the hash because Equals accepts near values for
				// them. With FirstElement 0, LastElement 15 and ElementAperture 16, the hash runs
				// 0, then 15, then (15 * 397) ^ 16 = 5971, before the depth type is mixed in.
				var hash = FirstElement;
				hash = (hash * 397) ^ LastElement;
				hash = (hash * 397) ^ ElementAperture;
				hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
				return hash;
			}
		}
	}
}
