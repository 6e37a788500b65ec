/*
 * Describes a linear beam formation by element range, aperture, element step, refracted angle,
 * focus and formation type, and compares two formations field by field.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;

namespace BusinessSetupHistory.V1_0R35.Setup.FocalLaws
{
	public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
	{
		public int FirstElement;
		public int LastElement;
		public int ElementAperture;
		public double ElementStep;
		public double BeamRefractedAngle;
		public double FocusDepth;
		public FocusingDepthType FocusingDepthType;
		public BeamFormationType FormationType;
		
		public bool Equals(LinearBeamFormationSetup other)
		{
			if (other == null)
				return false;

			if (this == other)
				return true;

			// The integers and both enums are compared exactly, and the three doubles within 1e-14
			// through Comparison.AreApproximatelyEqual. The && chain stops at the first mismatch,
			// so the element range is checked before any double.
			bool bResult =
				FirstElement == other.FirstElement
				&& LastElement == other.LastElement
				&& ElementAperture == other.ElementAperture
				&& Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)
				&& Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)
				&& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				&& FocusingDepthType == other.FocusingDepthType 
				&& FormationType == other.FormationType;

			return bResult;
		}

		public override bool Equals(object other)
		{
			return Equals(other as LinearBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


	}
}
