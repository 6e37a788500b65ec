/*
 * Holds one linear beam formation setting as public fields and compares two of them field by
 * field: the integers, the enum and the flag exactly, and the three doubles at a tolerance of
 * 1e-14.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R15.Setup.Enums;

namespace BusinessSetupHistory.V1_0R15.Setup.FocalLaws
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
		public bool IsAtZero;
        
		public bool Equals(LinearBeamFormationSetup other)
		{
			if(other == null)
			{
				return false;
			}

			if(ReferenceEquals(this, other))
			{
				return true;
			}

			// Each comparison becomes 0 or 1 and the results are joined with bitwise AND, so every
			// field is checked even after a mismatch, and the result is nonzero only when all
			// eight match.
			return (Convert.ToInt32(FirstElement == other.FirstElement) &
			        Convert.ToInt32(LastElement == other.LastElement) &
			        Convert.ToInt32(ElementAperture == other.ElementAperture) &
			        Convert.ToInt32(Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14)) &
			        Convert.ToInt32(Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14)) &
			        Convert.ToInt32(Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)) &
			        Convert.ToInt32(FocusingDepthType == other.FocusingDepthType) &
			        Convert.ToInt32(IsAtZero == other.IsAtZero)) != 0;
		}

		public override bool Equals(object other)
		{
			// A null or an object of another type becomes null through the as cast, which the
			// typed Equals rejects.
			return Equals(other as LinearBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
