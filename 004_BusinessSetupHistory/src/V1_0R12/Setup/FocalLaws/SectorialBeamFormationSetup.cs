// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R12.Setup.FocalLaws
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the sectorial beam formation.
	/// </summary>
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
			var result = true;
			if (other == null)
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			result &=
				Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
				& Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
				& Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
				& (FirstElement == other.FirstElement)
				& (ElementAperture == other.ElementAperture)
				& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				& (FocusingDepthType == other.FocusingDepthType);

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
