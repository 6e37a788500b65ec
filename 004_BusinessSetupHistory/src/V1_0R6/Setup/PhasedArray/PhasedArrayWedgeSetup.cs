/*
 * Describes a phased-array wedge: identification strings, geometry, pocket depth, velocity and
 * offsets, compared field by field.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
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
        /// May be null for equality purposes: two wedges without an offset compare equal.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The strings and Offset go through Object.Equals, so two nulls match and one null
            // fails; the strings compare ordinally and case-sensitively. Every double, PocketDepth
            // included, uses tolerance, and the first mismatch stops the chain.
            return Object.Equals(Model, other.Model)
                && Object.Equals(Serie, other.Serie)
                && Object.Equals(SerialNumber, other.SerialNumber)
                && Comparison.AreApproximatelyEqual(Angle, other.Angle)
                && Comparison.AreApproximatelyEqual(Height, other.Height)
                && Comparison.AreApproximatelyEqual(Length, other.Length)
                && Comparison.AreApproximatelyEqual(Width, other.Width)
                && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth)
                && Comparison.AreApproximatelyEqual(Velocity, other.Velocity)
                && Object.Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayWedgeSetup;

            return other != null && Equals(other);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
