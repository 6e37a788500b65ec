using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.FocalLaws
{
	/// <summary>
	///     This class holds the definition of the used beam formation.
	/// </summary>
	public class SectorialBeamFormationSetup
		: IEquatable<SectorialBeamFormationSetup>
	{
		#region Beamformation parameters

		/// <summary>
		///     Gets the first beam refracted angle.
		/// </summary>
		public double FirstBeamRefractedAngle;

		/// <summary>
		///     Gets the last beam refracted angle.
		/// </summary>
		public double LastBeamRefractedAngle;

		/// <summary>
		///     Gets the beam refracted angle step.
		/// </summary>
		public double BeamRefractedAngleStep;

		/// <summary>
		///     Gets control settings for first odd element.
		/// </summary>
		public int FirstElement;

		/// <summary>
		///     Gets control settings for element aperture.
		/// </summary>
		public int ElementAperture;

		/// <summary>
		///     Gets the focus depth.
		/// </summary>
		public double FocusDepth;

		/// <summary>
		///     Gets the skew angle.
		/// </summary>
		public double SkewAngle;

		public FocusingDepthType FocusingDepthType;

		public double FocusDistance;
		public double FocusAngle;
		
		#endregion

		#region IEquatable<SectorialBeamFormationSetup> implementation

		/// <summary>
		/// Every double, including SkewAngle, FocusDistance and FocusAngle, allows 1e-14.
		/// FirstElement, ElementAperture and FocusingDepthType must match exactly. This class has
		/// no last-element field, unlike the linear and compound setups.
		/// </summary>
		public bool Equals(SectorialBeamFormationSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			return Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
				   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
				   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
				   && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
				   && (FirstElement == other.FirstElement)
				   && (ElementAperture == other.ElementAperture)
				   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				   && FocusingDepthType == other.FocusingDepthType
				   && Comparison.AreApproximatelyEqual(FocusDistance, other.FocusDistance, 1e-14)
				   && Comparison.AreApproximatelyEqual(FocusAngle, other.FocusAngle, 1e-14);
		}

		public override bool Equals(object other)
		{
			return Equals(other as SectorialBeamFormationSetup);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		#endregion
	}
}
