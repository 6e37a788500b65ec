/*
 * Describes a phased-array wedge by its Model, Serie and SerialNumber strings, its geometry,
 * pocket depth and velocity, plus nested offset and calibration profile records. Equals matches
 * the strings exactly, the doubles within 1e-14 and the nested records through their own Equals.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
{
    using BaseUtil.Net.Math;
    using System;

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
        /// <summary>
        /// Offset and CalibrationProfile have no initializers and may be null; the static Equals
        /// used in the comparison accepts null on both sides.
        /// </summary>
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

            const double tolerance = 0.00000000000001;

            // Every string goes through static Equals, unlike in ConventionalWedgeSetup, so a null
            // string on either side causes no exception and two nulls match.
            return Equals(this.Model, other.Model) &&
                   Equals(this.Serie, other.Serie) &&
                   Equals(this.SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(this.Angle, other.Angle, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Height, other.Height, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Length, other.Length, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Width, other.Width, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.PocketDepth, other.PocketDepth, tolerance) &&
                   Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, tolerance) &&
                   Equals(this.Offset, other.Offset) &&
                   Equals(this.CalibrationProfile, other.CalibrationProfile);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            // Every instance hashes to 0.
            return 0;
        }
    }
}
