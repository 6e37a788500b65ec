// GENERATED, DO NOT EDIT!

using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R11.Setup.FocalLaws
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the compound beam formation.
	/// </summary>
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
				& (LastElement == other.LastElement)
				& (ElementAperture == other.ElementAperture)
				& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				& (FocusingDepthType == other.FocusingDepthType);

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
				var hash = FirstElement;
				hash = (hash * 397) ^ LastElement;
				hash = (hash * 397) ^ ElementAperture;
				hash = (hash * 397) ^ FocusingDepthType.GetHashCode();
				return hash;
			}
		}
	}
}
