namespace BusinessSetupHistory.V1_0R48.Setup.FocalLaws
{
    using System;
    using System.Linq;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for linear beam formation
    /// </summary>
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // All eight comparisons are evaluated before All runs, so nothing short-circuits and
            // every field is checked even after a mismatch. The doubles use the library's default
            // tolerance, while element indices, aperture and both enums must match exactly.
            return (new[]
            {
                FirstElement == other.FirstElement,
                LastElement == other.LastElement,
                ElementAperture == other.ElementAperture,
                Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep),
                Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle),
                Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth),
                FocusingDepthType == other.FocusingDepthType,
                FormationType == other.FormationType
            }).All(p => p);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as LinearBeamFormationSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Index of first element used by law generator
        /// </summary>
        public int FirstElement;

        /// <summary>
        /// Index of last element activated by law generator
        /// </summary>
        public int LastElement;

        /// <summary>
        /// Number of elements which compose an active aperture
        /// </summary>
        public int ElementAperture;

        /// <summary>
        /// Step of relative movement between active aperture and array of n elements, expressed in milimeter (mm)
        /// </summary>
        public double ElementStep;

        /// <summary>
        /// Beam angle with respect to the perpendicular to the surface under test, expressed in rad
        /// </summary>
        public double BeamRefractedAngle;

        /// <summary>
        /// Projected focusing depth on bisector, expressed in milimeter (mm)
        /// </summary>
        public double FocusDepth;

        /// <summary>
        /// Type of the focus depth (possible values of <see cref="FocusingDepthType"/>)
        /// </summary>
        public FocusingDepthType FocusingDepthType;

        /// <summary>
        /// Type of the beam formation (possible values of <see cref="BeamFormationType"/>)
        /// </summary>
        public BeamFormationType FormationType;
    }
}
