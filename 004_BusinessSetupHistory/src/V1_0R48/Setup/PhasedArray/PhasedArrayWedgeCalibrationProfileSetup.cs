/*
 * Holds a wedge calibration profile: a profiled flag, a nominal angle, tertiary offset, height and
 * length, and a wedge diameter. Two profiles are compared on all six.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
{
    public class PhasedArrayWedgeCalibrationProfileSetup : IEquatable<PhasedArrayWedgeCalibrationProfileSetup>
    {
        public bool IsProfiled;
        public double NominalWedgeAngle;
        public double NominalTertiaryOffset;
        public double NominalHeight;
        public double NominalLength;
        public double WedgeDiameter;

        public bool Equals(PhasedArrayWedgeCalibrationProfileSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // IsProfiled must match exactly and the five doubles approximately. They are compared
            // even when IsProfiled is false, so two unprofiled entries with different nominal
            // values are unequal.
            return IsProfiled == other.IsProfiled &&
                   Comparison.AreApproximatelyEqual(NominalWedgeAngle, other.NominalWedgeAngle) &&
                   Comparison.AreApproximatelyEqual(NominalTertiaryOffset, other.NominalTertiaryOffset) &&
                   Comparison.AreApproximatelyEqual(NominalHeight, other.NominalHeight) &&
                   Comparison.AreApproximatelyEqual(NominalLength, other.NominalLength) &&
                   Comparison.AreApproximatelyEqual(WedgeDiameter, other.WedgeDiameter);
        }

        /// <summary>
        /// A null or foreign object becomes null through the as-cast, and the typed overload
        /// returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
