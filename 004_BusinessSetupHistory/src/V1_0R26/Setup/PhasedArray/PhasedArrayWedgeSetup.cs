/*
 * Describes a single wedge by model, series, serial number, angle, dimensions, pocket depth,
 * velocity and offset, and compares wedges by value. The three strings go through the static
 * object.Equals, so nulls on both sides match. The six doubles take a tolerance argument of 1e-14,
 * and Offset defers to PhasedArrayWedgeOffsetSetup.Equals after the static null check.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        #region Public properties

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
        #endregion

        #region Equality members
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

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
            // A null argument or an object of another type becomes null here, which yields false.
            PhasedArrayWedgeSetup setup = obj as PhasedArrayWedgeSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
