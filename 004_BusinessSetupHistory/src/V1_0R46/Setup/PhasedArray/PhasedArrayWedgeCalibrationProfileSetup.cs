/*
 * Holds a wedge calibration profile: an IsProfiled flag, a nominal wedge angle, tertiary offset,
 * height and length, and a wedge diameter. Equals requires the flag to match and each double to
 * agree under AreApproximatelyEqual's default tolerance.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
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
                return false;

            if (this == other)
                return true;

            return IsProfiled == other.IsProfiled
                && NominalWedgeAngle.AreApproximatelyEqual(other.NominalWedgeAngle)
                && NominalTertiaryOffset.AreApproximatelyEqual(other.NominalTertiaryOffset)
                && NominalHeight.AreApproximatelyEqual(other.NominalHeight)
                && NominalLength.AreApproximatelyEqual(other.NominalLength)
                && WedgeDiameter.AreApproximatelyEqual(other.WedgeDiameter);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps instances that are equal within tolerance hashing alike, and
            // every instance shares one bucket.
            return 0;
        }
    }
}
