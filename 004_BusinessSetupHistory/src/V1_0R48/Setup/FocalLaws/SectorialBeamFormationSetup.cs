namespace BusinessSetupHistory.V1_0R48.Setup.FocalLaws
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for a sectorial beam formation
    /// </summary>
    public class SectorialBeamFormationSetup : IEquatable<SectorialBeamFormationSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(SectorialBeamFormationSetup other)
        {
            // Constant true, so only the comparisons joined after it decide the result.
            const bool bResult = true;

            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // Ten fields are compared: the angles in radians and the distances in millimetres
            // within 1e-14, and FirstElement, ElementAperture and FocusingDepthType exactly.
            // Unlike the linear and compound formations, there is no LastElement field here.
            return bResult
                && Comparison.AreApproximatelyEqual(FirstBeamRefractedAngle, other.FirstBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(LastBeamRefractedAngle, other.LastBeamRefractedAngle, 1e-14)
                && Comparison.AreApproximatelyEqual(BeamRefractedAngleStep, other.BeamRefractedAngleStep, 1e-14)
                && Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14)
                && FirstElement == other.FirstElement
                && ElementAperture == other.ElementAperture
                && Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth, 1e-14)
                && FocusingDepthType == other.FocusingDepthType
                && Comparison.AreApproximatelyEqual(FocusDistance, other.FocusDistance, 1e-14)
                && Comparison.AreApproximatelyEqual(FocusAngle, other.FocusAngle, 1e-14);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as SectorialBeamFormationSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        
        /// <summary>
        /// First beam angle with respect to the perpendicular to the surface under test, expressed in rad
        /// </summary>
        public double FirstBeamRefractedAngle;

        /// <summary>
        /// Last beam angle with respect to the perpendicular to the surface under test, expressed in rad
        /// </summary>
        public double LastBeamRefractedAngle;

        /// <summary>
        /// Beam angle step between each ray in modulo 360°, expressed in rad
        /// </summary>
        public double BeamRefractedAngleStep;

        /// <summary>
        /// First element of active aperture
        /// </summary>
        public int FirstElement;

        /// <summary>
        /// Number of elements which compose an active aperture.
        /// </summary>
        public int ElementAperture;

        /// <summary>
        /// Projected focusing depth on bisector, expressed in milimeter (mm)
        /// </summary>
        public double FocusDepth;

        /// <summary>
        /// Skew angle between flat wedge basis and array longitudinal axis, expressed in rad
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Type of the focus depth
        /// </summary>
        public FocusingDepthType FocusingDepthType;

        /// <summary>
        /// Focalaw generator distance, expressed in milimeter (mm)
        /// </summary>
        public double FocusDistance;

        /// <summary>
        /// Angle of the focalaw generator measurement, expressed in rad
        /// </summary>
        public double FocusAngle;
    }
}
