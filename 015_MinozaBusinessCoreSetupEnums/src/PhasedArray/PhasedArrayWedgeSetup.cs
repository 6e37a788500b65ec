/*
 * Records one phased array wedge: identity strings, geometry, sound velocity, an offset and a
 * calibration profile, with value equality across all of them. Strings and the two nested setups
 * go through static object.Equals, so a null matches only another null. The six doubles use a
 * 1e-14 tolerance, while the nested setups apply their own default tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        public double Height;
        public double Length;
        public double Width;
        public double PocketDepth;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;
        public PhasedArrayWedgeCalibrationProfileSetup CalibrationProfile;

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Example: two wedges that are alike except that one has a null Model and the other
            // has a Model set compare unequal at the first test, and the remaining fields are not
            // checked.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(Offset, other.Offset) &&
                   Equals(CalibrationProfile, other.CalibrationProfile);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return 0;
        }
    }
}
