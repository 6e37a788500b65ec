/*
 * Defines a linear beam formation by its element range, aperture and element step, a single
 * refracted angle, a focus depth with its depth type, and a formation type. Two formations are
 * equal when the integers and both enums match exactly and the three doubles match approximately.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.FocalLaws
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
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// The && chain stops at the first differing field, so the later approximate
			// comparisons are skipped.
			return FirstElement == other.FirstElement &&
			       LastElement == other.LastElement &&
			       ElementAperture == other.ElementAperture &&
			       Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &&
			       Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &&
			       Comparison.AreApproximatelyEqual(FocusDepth ,other.FocusDepth) &&
			       FocusingDepthType == other.FocusingDepthType &&
			       FormationType == other.FormationType;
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
