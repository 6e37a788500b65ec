/*
 * Describes a single wedge: model, series and serial number strings, angle, dimensions, pocket
 * depth, velocity and an offset. Equality matches the strings exactly, the six doubles within a
 * 1e-14 tolerance and the offset through its own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R18.Setup.PhasedArray
{
	[Serializable]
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

            // Static object.Equals lets a null string or a null Offset match only another null.
            // Unlike the dual wedge, this type has no damping, roof or squint data to compare.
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
            var otherSetup = obj as PhasedArrayWedgeSetup;
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
