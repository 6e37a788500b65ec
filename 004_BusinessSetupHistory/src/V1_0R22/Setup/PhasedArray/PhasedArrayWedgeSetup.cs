using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Describes a phased-array wedge: identification strings, angle, dimensions, pocket depth,
    /// velocity and a nested offset. Equality needs matching strings, every double within 1e-14,
    /// and an equal offset.
    /// </summary>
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

            // Static object.Equals makes each string and the offset null-safe: two nulls match and
            // a single null fails. A present Offset falls back on PhasedArrayWedgeOffsetSetup's
            // default-tolerance comparison.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Angle.AreApproximatelyEqual(other.Angle, 1e-14)
                   && Height.AreApproximatelyEqual(other.Height, 1e-14)
                   && Length.AreApproximatelyEqual(other.Length, 1e-14)
                   && Width.AreApproximatelyEqual(other.Width, 1e-14)
                   && PocketDepth.AreApproximatelyEqual(other.PocketDepth, 1e-14)
                   && Velocity.AreApproximatelyEqual(other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not this type or a derived one, null included, compares unequal.
            return obj is PhasedArrayWedgeSetup other && Equals(other);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
