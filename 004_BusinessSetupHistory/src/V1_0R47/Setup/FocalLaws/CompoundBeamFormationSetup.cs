namespace BusinessSetupHistory.V1_0R47.Setup.FocalLaws
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for a compound beam formation
    /// </summary>
    public class CompoundBeamFormationSetup : IEquatable<CompoundBeamFormationSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(CompoundBeamFormationSetup other)
        {
            // Constant true, so the result depends only on the comparisons joined after it.
            const bool bResult = true;

            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Angles are in radians and FocusDepth in millimetres, all within 1e-14. Element
            // indices, aperture and focusing depth type must match exactly, and every field
            // declared below takes part.
            return bResult
                && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                && FirstElement == other.FirstElement
                && LastElement == other.LastElement
                && ElementAperture == other.ElementAperture
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                && FocusingDepthType == other.FocusingDepthType;
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as CompoundBeamFormationSetup);
        }

        /// <inheritdoc />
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

        /// <summary>
        /// Index of first element used by law generator
        /// </summary>
        public int FirstElement;

        /// <summary>
        /// Index of last element used by law generator
        /// </summary>
        public int LastElement;

        /// <summary>
        /// Number of elements which compose an active aperture
        /// </summary>
        public int ElementAperture;

        /// <summary>
        /// First beam angle with respect to the perpendicular to the surface under test, expressed in rad
        /// </summary>
        public double FirstBeamRefractedAngle;

        /// <summary>
        /// Last beam angle with respect to the perpendicular to the surface under test, expressed in rad
        /// </summary>
        public double LastBeamRefractedAngle;

        /// <summary>
        /// Increment of angle between beams, expressed in rad
        /// </summary>
        public double BeamRefractedAngleStep;

        /// <summary>
        /// Projected focusing depth on bisector, expressed in milimeter (mm)
        /// </summary>
        public double FocusDepth;

        /// <summary>
        /// Type of the focus depth
        /// </summary>
        public FocusingDepthType FocusingDepthType;
    }
}
