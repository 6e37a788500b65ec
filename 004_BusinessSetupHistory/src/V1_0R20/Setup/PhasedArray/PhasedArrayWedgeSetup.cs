/*
 * Holds a single wedge's identification strings, angle, dimensions, pocket depth, velocity and
 * offset, compared field by field.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R20.Setup.PhasedArray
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
        /// <summary>
        /// Compared with the offset's own Equals, whose comparison differs from the 1e-14 tolerance
        /// used for the wedge's own doubles.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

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

            // The strings and Offset go through static object.Equals: both null matches, one null
            // fails, and otherwise content or offset equality decides. The six doubles must agree
            // within 1e-14.
            return Equals(Model, other.Model) &&
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {

            // Null or a different type returns false.
            return obj is PhasedArrayWedgeSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
