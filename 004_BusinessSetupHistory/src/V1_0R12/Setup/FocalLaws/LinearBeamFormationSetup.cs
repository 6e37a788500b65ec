// GENERATED, DO NOT EDIT!

using System;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using BaseUtil.Net.Math;
using BaseUtil.Net;

namespace BusinessSetupHistory.V1_0R12.Setup.FocalLaws
{
	/// <summary>
	/// This File was created on 07/01/2020 15:07:05<br />
	/// Contains the description of the Formation laws. <br/>
	/// Describe the linear beam formation.
	/// </summary>
	public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
	{
		public int FirstElement;
		public int LastElement;
		public int ElementAperture;
		public double ElementStep;
		public double BeamRefractedAngle;
		public double FocusDepth;
		public FocusingDepthType FocusingDepthType;

		public bool Equals(LinearBeamFormationSetup other)
		{
			if (other == null)
			{
				return false;
			}

			// if they are the same reference
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			return (
				(FirstElement == other.FirstElement)
				& (LastElement == other.LastElement)
				& (ElementAperture == other.ElementAperture)
				& Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep)
				& Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle)
				& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth)
				& (FocusingDepthType == other.FocusingDepthType));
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
