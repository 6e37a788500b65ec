/*
 * Holds the parameters of a linear beam formation, which sweeps an element range at a single
 * refracted angle, and defines value equality. The element numbers and the two enum fields must
 * match exactly, while the element step, angle and focus depth go through AreApproximatelyEqual
 * with its default tolerance.
 */
using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth; //specified in the location where defects are expected 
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

            // The && chain stops at the first mismatch, and the exact integer checks come ahead of
            // the approximate ones.
            return (FirstElement == other.FirstElement &&
                    LastElement == other.LastElement &&
                    ElementAperture == other.ElementAperture &&
                    Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) &&
                    Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) &&
                    Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) &&
                    FocusingDepthType == other.FocusingDepthType &&
                    FormationType == other.FormationType);
        }

        public override bool Equals(object other)
        {
            // Anything that is not a LinearBeamFormationSetup becomes null through as, and so
            // compares false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
