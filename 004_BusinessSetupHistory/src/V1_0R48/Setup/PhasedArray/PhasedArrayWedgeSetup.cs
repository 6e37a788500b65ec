/*
 * Describes a single wedge: identifying strings, an angle, dimensions, pocket depth, velocity, an
 * offset and a calibration profile. Two wedges are compared on all of them.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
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

            // The two-argument Equals calls are static object.Equals, so strings match exactly
            // with nulls allowed, and Offset and CalibrationProfile pass into their own
            // Equals(object) when both sides are set, with two nulls counting as equal. Doubles go
            // through Comparison.AreApproximatelyEqual, and the && chain stops at the first
            // mismatch.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth) && 
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity) &&
                   Equals(Offset, other.Offset) &&
                   Equals(CalibrationProfile, other.CalibrationProfile);
        }

        /// <summary>
        /// A foreign object becomes null through the as-cast and yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeSetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
