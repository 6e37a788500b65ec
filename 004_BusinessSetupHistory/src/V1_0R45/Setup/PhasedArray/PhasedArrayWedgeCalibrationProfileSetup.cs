/*
 * Holds a nominal wedge angle, tertiary offset, height and length, a wedge diameter, and the
 * IsProfiled flag. Equality checks the flag, then the five doubles with the two-argument
 * Comparison.AreApproximatelyEqual, so the tolerance is whatever Comparison uses by default rather
 * than the 1e-14 passed elsewhere.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayWedgeCalibrationProfileSetup : System.IEquatable<PhasedArrayWedgeCalibrationProfileSetup>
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
            return this.IsProfiled == other.IsProfiled
                   && Comparison.AreApproximatelyEqual(this.NominalWedgeAngle, other.NominalWedgeAngle)
                   && Comparison.AreApproximatelyEqual(this.NominalTertiaryOffset, other.NominalTertiaryOffset)
                   && Comparison.AreApproximatelyEqual(this.NominalHeight, other.NominalHeight)
                   && Comparison.AreApproximatelyEqual(this.NominalLength, other.NominalLength)
                   && Comparison.AreApproximatelyEqual(this.WedgeDiameter, other.WedgeDiameter);
        }

        public override bool Equals(object obj)
        {
            // as turns a null or foreign object into null, which the typed Equals rejects.
            return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }

        public override int GetHashCode()
        {
            // Does nothing here
            return 0;
        }
    }
}
