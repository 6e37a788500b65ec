/*
 * Describes a single wedge by its identifying text, angle, dimensions, pocket depth, velocity and
 * nested offset. Equals compares the strings through static object.Equals, so two null values
 * match, and compares each double with a 1e-14 tolerance. It ends with the offset, which may be
 * null on both sides and is otherwise compared by PhasedArrayWedgeOffsetSetup.Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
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

            return Equals(Model, other.Model) 
                && Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber) 
                && Comparison.AreApproximatelyEqual(Angle, other.Angle, 0.00000000000001)
                && Comparison.AreApproximatelyEqual(Height, other.Height, 0.00000000000001) 
                && Comparison.AreApproximatelyEqual(Length, other.Length, 0.00000000000001) 
                && Comparison.AreApproximatelyEqual(Width, other.Width, 0.00000000000001)
                && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 0.00000000000001) 
                && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 0.00000000000001) 
                && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayWedgeSetup other && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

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
        /// Offset is the last field Equals checks, so it is compared only once every scalar field
        /// already matches; it is null by default and may stay so.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
    }
}
