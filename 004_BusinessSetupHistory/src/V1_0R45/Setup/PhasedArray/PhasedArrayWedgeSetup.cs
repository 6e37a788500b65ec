/*
 * Describes a single wedge by identification strings, angle, dimensions, pocket depth and sound
 * velocity, plus a nested offset and a calibration profile. Equality matches the strings exactly,
 * the six doubles within 1e-14, and the two nested objects by their own Equals, stopping at the
 * first mismatch.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : System.IEquatable<PhasedArrayWedgeSetup>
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
        /// <summary>
        /// Compared through static Equals, so null on both sides matches. Its own doubles use
        /// Comparison's default tolerance, not 1e-14.
        /// </summary>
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
            // object.Equals accepts null strings on either side and compares non-null strings
            // ordinally and case-sensitively.
            return object.Equals(this.Model, other.Model)
                   && object.Equals(this.Serie, other.Serie)
                   && object.Equals(this.SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.PocketDepth, other.PocketDepth, 1e-14)
                   && Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1e-14)
                   && Equals(this.Offset, other.Offset)
                   && Equals(this.CalibrationProfile, other.CalibrationProfile);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        /// <summary>
        /// The constant 0 gives equal wedges the same hash even though their doubles match only
        /// approximately.
        /// </summary>
        public override int GetHashCode()
        {
            // Does nothing here
            return 0;
        }
    }
}
