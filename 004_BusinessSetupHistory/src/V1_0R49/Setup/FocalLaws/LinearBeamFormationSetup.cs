/*
 * Describes a linear beam formation by an element range, an aperture and an element step at one
 * refracted angle, with a focus depth, a focusing type and a formation type, and defines value
 * equality over all of them.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.FocalLaws
{
    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R49.Setup.Enums;
    using System;

    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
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

            // Integers and enums are compared exactly. ElementStep, BeamRefractedAngle and
            // FocusDepth use the default-tolerance overload of AreApproximatelyEqual, not the
            // explicit 1e-14 used by the compound and sectorial formations.
            return this.FirstElement == other.FirstElement &&
                   this.LastElement == other.LastElement &&
                   this.ElementAperture == other.ElementAperture &&
                   Comparison.AreApproximatelyEqual(this.ElementStep, other.ElementStep) &&
                   Comparison.AreApproximatelyEqual(this.BeamRefractedAngle, other.BeamRefractedAngle) &&
                   Comparison.AreApproximatelyEqual(this.FocusDepth, other.FocusDepth) &&
                   this.FocusingDepthType == other.FocusingDepthType &&
                   this.FormationType == other.FormationType;
        }

        public override bool Equals(object other)
        {
            // as turns null or another type into null, which the typed Equals rejects.
            return this.Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
