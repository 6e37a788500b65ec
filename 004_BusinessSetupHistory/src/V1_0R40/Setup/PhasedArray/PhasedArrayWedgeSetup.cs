/*
 * Describes a single phased-array wedge by identifying strings, angle, height, length, width,
 * pocket depth, velocity and a nested offset setup. Equals compares all ten fields, the six
 * doubles with a 1e-14 tolerance argument, and uses PhasedArrayWedgeOffsetSetup equality for the
 * offset.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R40.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup: IEquatable<PhasedArrayWedgeSetup>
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
        /// May be null; equality treats two nulls as equal and one null as unequal.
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

            // The two-argument Equals resolves to the static object.Equals, so null strings are
            // handled and non-null ones compare by content; the && chain stops at the first
            // mismatch.
            bool areSame = Equals(Model, other.Model)
                           && Equals(Serie, other.Serie)
                           && Equals(SerialNumber, other.SerialNumber)
                           && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                           && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                           && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                           && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                           && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
                           && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                           && Equals(Offset, other.Offset);

            return areSame;
        }

        public override bool Equals(object obj)
        {
            PhasedArrayWedgeSetup other = obj as PhasedArrayWedgeSetup;
            // A null or differently typed argument fails the cast and returns false.
            return other != null && Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
