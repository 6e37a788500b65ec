/*
 * Stores the element range, aperture, element step, refracted angle, focus depth, focusing type
 * and formation type of a linear beam formation, and compares two setups over all eight values.
 */
using BaseUtil.Net.Math;
/// <summary>
/// Phasers 3rd V1_0R32 Business Layer
/// </summary>
namespace BusinessSetupHistory.V1_0R32.Setup.FocalLaws
{
    using Enums;
    using System;

    /// <summary>
    /// class for defining linear focal laws beam formation boundaries
    /// </summary>
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement = 0;

        public int LastElement = 0;

        public int ElementAperture = 0;

        public double ElementStep = 0;

        public double BeamRefractedAngle = 0;

        public double FocusDepth = 0;

        public FocusingDepthType FocusingDepthType;

        public BeamFormationType FormationType;

        public bool Equals(LinearBeamFormationSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static Equals boxes each int and enum and compares their values. The single &
            // evaluates every term, and the three doubles use the 1e-14 tolerance passed to
            // Comparison.
            return Equals(this.FirstElement, other.FirstElement) &
                Equals(this.LastElement, other.LastElement) &
                Equals(this.ElementAperture, other.ElementAperture) &
                Comparison.AreApproximatelyEqual(this.ElementStep, other.ElementStep, 0.00000000000001) &
                Comparison.AreApproximatelyEqual(this.BeamRefractedAngle, other.BeamRefractedAngle, 0.00000000000001) &
                Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth, 0.00000000000001) &
                Equals(this.FocusingDepthType, other.FocusingDepthType) &
                Equals(this.FormationType, other.FormationType);
        }

        public override bool Equals(object other)
        {
            // The as cast yields null for another type, and the typed overload turns that into
            // false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
