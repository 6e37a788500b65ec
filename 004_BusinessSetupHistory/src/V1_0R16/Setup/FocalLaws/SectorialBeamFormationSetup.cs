/*
 * Describes a sectorial beam formation: a refracted-angle sweep from first to last by a step, over
 * one aperture starting at FirstElement, plus focus depth and type. Setups are compared by value.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.FocalLaws
{
	public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
	{
		public double FirstBeamRefractedAngle;
		public double LastBeamRefractedAngle;
		public double BeamRefractedAngleStep;
		public int FirstElement;
		public int ElementAperture;
		public double FocusDepth;
		public FocusingDepthType FocusingDepthType;

		public bool Equals(SectorialBeamFormationSetup other)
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

			// Angles, step and focus depth must agree within 1e-14, and the element and enum
			// fields must match exactly. Unlike the compound setup, there is no LastElement to
			// compare.
			result &= Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14) &&
			          Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14) &&
			          Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14) &&
			          FirstElement == other.FirstElement &&
			          ElementAperture == other.ElementAperture &&
			          Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) &&
			          FocusingDepthType == other.FocusingDepthType;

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
