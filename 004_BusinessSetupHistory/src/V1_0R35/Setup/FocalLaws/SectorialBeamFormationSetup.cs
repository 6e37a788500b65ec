/*
 * Describes a sectorial beam formation by its refracted angle sweep, first element, aperture and
 * focus, and compares two formations field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.FocalLaws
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
			bool bResult = true;

			if (other == null)
				return false;

			if (this == other)
				return true;

			// Every field takes part: the three angles and FocusDepth within 1e-14 through
			// Comparison.AreApproximatelyEqual, and FirstElement, ElementAperture and
			// FocusingDepthType exactly. The chain returns false at the first field that differs.
			return
				bResult
				&& Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
				&& Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
				&& Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
				&& FirstElement == other.FirstElement
				&& ElementAperture == other.ElementAperture
				&& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				&& FocusingDepthType == other.FocusingDepthType;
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
