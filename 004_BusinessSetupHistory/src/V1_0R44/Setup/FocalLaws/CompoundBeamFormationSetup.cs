using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.FocalLaws
{
	/// <summary>
	///     This class holds the definition of the used beam formation.
	/// </summary>
	public class CompoundBeamFormationSetup
		: IEquatable<CompoundBeamFormationSetup>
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
		///     Gets the focus depth.
		/// </summary>
		public double FocusDepth;

		public FocusingDepthType FocusingDepthType;

		#endregion

		#region IEquatable<CompoundBeamFormationSetup> implementation

		public bool Equals(CompoundBeamFormationSetup other)
		{
			if (other == null) return false;
			if (ReferenceEquals(this, other)) return true;

			// The angles and FocusDepth allow a 1e-14 tolerance. Element indices, aperture and
			// FocusingDepthType must match exactly. Tolerant comparisons are not transitive, so a
			// ≈ b and b ≈ c do not imply a ≈ c.
			return Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
				   && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
				   && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
				   && (FirstElement == other.FirstElement)
				   && (LastElement == other.LastElement)
				   && (ElementAperture == other.ElementAperture)
				   && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
				   && FocusingDepthType == other.FocusingDepthType;
		}

		public override bool Equals(object other)
		{
			// A derived instance passed here is compared on these fields alone.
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
		#endregion
	}
}
