/*
 * Describes the nominal wedge geometry behind a calibration profile and compares it by value.
 * IsProfiled must match exactly; the five doubles use Comparison.AreApproximatelyEqual with its
 * default tolerance rather than the explicit 1e-14 the wedge and transducer setups pass.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.PhasedArray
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
            
            return IsProfiled == other.IsProfiled &&
                   Comparison.AreApproximatelyEqual(NominalWedgeAngle, other.NominalWedgeAngle) &&
                   Comparison.AreApproximatelyEqual(NominalTertiaryOffset, other.NominalTertiaryOffset) &&
                   Comparison.AreApproximatelyEqual(NominalHeight, other.NominalHeight) &&
                   Comparison.AreApproximatelyEqual(NominalLength, other.NominalLength) &&
                   Comparison.AreApproximatelyEqual(WedgeDiameter, other.WedgeDiameter);
        }

        public override bool Equals(object obj)
        {
            // A null, or an object of another type, becomes null through the as cast, so the typed
            // Equals returns false.
            return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal instances on equal hash codes even though Equals
            // tolerates small differences.
            return 0;
        }
    }
}
