/*
 * Holds a phased-array wedge's profiled flag together with a nominal angle, tertiary offset,
 * height and length and a wedge diameter. It compares the flag exactly and the five doubles
 * approximately.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    using System;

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

            // IsProfiled is checked first, so a flag mismatch ends the comparison before any
            // double is read. The doubles use the overload without a tolerance, so the library
            // default applies, not 1e-14.
            return this.IsProfiled == other.IsProfiled &&
                   Comparison.AreApproximatelyEqual(this.NominalWedgeAngle, other.NominalWedgeAngle) &&
                   Comparison.AreApproximatelyEqual(this.NominalTertiaryOffset, other.NominalTertiaryOffset) &&
                   Comparison.AreApproximatelyEqual(this.NominalHeight, other.NominalHeight) &&
                   Comparison.AreApproximatelyEqual(this.NominalLength, other.NominalLength) &&
                   Comparison.AreApproximatelyEqual(this.WedgeDiameter, other.WedgeDiameter);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }

        public override int GetHashCode()
        {
            // The constant hash keeps equal instances on one code.
            return 0;
        }
    }
}
