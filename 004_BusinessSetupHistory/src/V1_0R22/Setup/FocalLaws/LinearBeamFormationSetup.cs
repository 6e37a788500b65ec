using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.FocalLaws
{
    /// <summary>
    /// Describes a linear beam formation: element range, aperture and step, one refracted angle,
    /// focus depth with its type, and an at-zero flag. All of these must match for equality.
    /// </summary>
    public class LinearBeamFormationSetup : IEquatable<LinearBeamFormationSetup>
    {
        public int FirstElement;

        public int LastElement;

        public int ElementAperture;

        public double ElementStep;

        public double BeamRefractedAngle;

        public double FocusDepth;

        public FocusingDepthType FocusingDepthType;

        public bool IsAtZero; 
        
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

            // Each comparison maps to 1 or 0, and the results are ANDed bitwise onto a starting 1,
            // so all eight comparisons always run. The result is nonzero only when every
            // comparison gives 1; a single 0, as in 1 & 1 & 0, makes it 0 and so false.
            return (1
                   & (FirstElement == other.FirstElement ? 1 : 0)
                   & (LastElement == other.LastElement ? 1 : 0)
                   & (ElementAperture == other.ElementAperture ? 1 : 0)
                   & (ElementStep.AreApproximatelyEqual(other.ElementStep, 1e-14) ? 1 : 0)
                   & (BeamRefractedAngle.AreApproximatelyEqual(other.BeamRefractedAngle, 1e-14) ? 1 : 0)
                   & (FocusDepth.AreApproximatelyEqual(other.FocusDepth, 1e-14) ? 1 : 0)
                   & (FocusingDepthType == other.FocusingDepthType ? 1 : 0)
                   & (IsAtZero == other.IsAtZero ? 1 : 0)) != 0;
        }

        public override bool Equals(object other) => Equals(other as LinearBeamFormationSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
