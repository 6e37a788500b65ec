/*
 * Holds a linear beam formation: an element range, aperture and step, one refracted angle, a focus
 * depth with its type, and a formation type. The typed Equals compares the integers and enums
 * exactly and the doubles approximately.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.FocalLaws
{
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;
        public int LastElement;
        public int ElementAperture;
        public double ElementStep;
        public double BeamRefractedAngle;
        public double FocusDepth;
        public Enums.FocusingDepthType FocusingDepthType;
        public Enums.BeamFormationType FormationType;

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

            // The result is kept as an int flag where 1 means equal. Each &= with 1 or 0 clears it
            // on the first mismatch and keeps it at 0 afterwards, and every comparison still runs.
            int equals = 1;
            equals &= FirstElement == other.FirstElement ? 1 : 0;
            equals &= LastElement == other.LastElement ? 1 : 0;
            equals &= ElementAperture == other.ElementAperture ? 1 : 0;
            // The three doubles use the two-argument AreApproximatelyEqual overload, without the
            // 1e-14 argument passed in other setups.
            equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ElementStep, other.ElementStep) ? 1 : 0;
            equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(BeamRefractedAngle, other.BeamRefractedAngle) ? 1 : 0;
            equals &= BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(FocusDepth, other.FocusDepth) ? 1 : 0;
            equals &= FocusingDepthType == other.FocusingDepthType ? 1 : 0;
            equals &= FormationType == other.FormationType ? 1 : 0;

            // Any mismatch leaves 0, which maps back to false.
            return equals != 0;
        }

        public override bool Equals(object other)
        {
            // A null or another type arrives as null and returns false.
            return Equals(other as LinearBeamFormationSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
