/*
 * Describes a compound beam formation: an element range and aperture, a refracted-angle sweep from
 * first to last by a step, and a focus depth with its type. The doubles are compared within 1e-14,
 * and the hash uses only the exact fields.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.FocalLaws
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
			bool result = true;

			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// result starts true and is combined only once, so this behaves like returning the &&
			// chain directly. It stops at the first mismatch, with the angles checked first.
			result &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
			          Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
			          Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
			          FirstElement == other.FirstElement &&
			          LastElement == other.LastElement &&
			          ElementAperture == other.ElementAperture &&
			          Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
			          FocusingDepthType == other.FocusingDepthType;

			return result;
		}

		public override bool Equals(object other)
		{
			return Equals(other as CompoundBeamFormationSetup);
		}

		/// <summary>
		/// Doubles are left out so that values equal within tolerance still hash alike. For
		/// FirstElement 1 and LastElement 2 the first step gives (1*397)^2 = 399, and with aperture
		/// 0 the next step gives 158403, before the enum is mixed in.
		/// </summary>
		public override int GetHashCode()
		{
			unchecked
			{
				var hash = FirstElement;
				hash = (hash * 397) ^ LastElement;
				hash = (hash * 397) ^ ElementAperture;
				hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
				return hash;
			}
		}
	}
}
