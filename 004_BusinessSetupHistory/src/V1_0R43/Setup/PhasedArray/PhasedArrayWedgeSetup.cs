/*
 * Describes a single wedge: identification strings, angle, dimensions, pocket depth, velocity and
 * an offset, with value equality over all of them.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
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

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null) return false;

            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals calls resolve to object.Equals. Two null strings match,
            // non-null strings compare ordinally, and Offset falls to
            // PhasedArrayWedgeOffsetSetup's Equals. The six doubles use tolerance 1e-14.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
                   && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }
		public override bool Equals(object obj)
        {
            var wedgeSetup = obj as PhasedArrayWedgeSetup;
            // as gives null for other types, and the null check then returns false.
            return wedgeSetup != null && Equals(wedgeSetup);
        }

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
