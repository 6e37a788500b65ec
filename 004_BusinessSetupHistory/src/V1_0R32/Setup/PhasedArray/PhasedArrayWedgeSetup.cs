/*
 * Describes a single wedge by model, series, serial number, angle, dimensions, pocket depth,
 * velocity and offset, and gives it value equality. Text fields compare by value through static
 * object.Equals, which accepts null on both sides. The doubles use a 1e-14 tolerance, and Offset
 * is compared through PhasedArrayWedgeOffsetSetup with its default tolerance.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup:IEquatable<PhasedArrayWedgeSetup>
    {
        #region Properties

        public String Model;
        public String Serie;
        public String SerialNumber;
        public double Angle;
        public double Height;
        public double Length;
        public double Width;
        public double PocketDepth;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;
        #endregion

        #region Public functions

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // The && chain stops at the first mismatch, so the string checks run before the double
            // comparisons and the nested Offset.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // A null or foreign object yields false through the as cast.
            PhasedArrayWedgeSetup wedge = obj as PhasedArrayWedgeSetup;
            return wedge != null && Equals(wedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
