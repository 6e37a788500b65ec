using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.FocalLaws
{
	/// <summary>
	///     This class holds the definition of the used beam formation.
	/// </summary>
	public class LinearBeamFormationSetup
		:	IEquatable<LinearBeamFormationSetup>
	{
		/// <summary>
		///     Gets control settings for first element.
		/// </summary>
		public int FirstElement;

		/// <summary>
		///     Gets control settings for last element.
		/// </summary>
		public int LastElement;

		/// <summary>
		///     Gets control settings for element aperture.
		/// </summary>
		public int ElementAperture;

		#region Beamformation parameters
		/// <summary>
		///     Gets control settings for starting increment of the outer loop.
		/// </summary>
		public double ElementStep;

		/// <summary>
		///     Gets control settings for angle of the single beam.
		/// </summary>
		public double BeamRefractedAngle;

		/// <summary>
		///     Gets the focus depth.
		/// </summary>
		public double FocusDepth;

		public FocusingDepthType FocusingDepthType;

		public BeamFormationType FormationType;

		#endregion

		#region IEquatable<LinearBeamFormationSetup> implementation

		public bool Equals(LinearBeamFormationSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The integer element controls and both enums must match exactly. ElementStep,
			// BeamRefractedAngle and FocusDepth allow 1e-14. FormationType is part of equality, so
			// the same geometry under another formation type is unequal.
			return (FirstElement == other.FirstElement) 
				&& (LastElement == other.LastElement) 
				&& (ElementAperture == other.ElementAperture) 
				&& Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep, 1e-14) 
				&& Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle, 1e-14) 
				&& Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14) 
				&& (FocusingDepthType == other.FocusingDepthType) 
				&& (FormationType == other.FormationType);
		}

		public override bool Equals(object other)
		{
			return Equals(other as LinearBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
