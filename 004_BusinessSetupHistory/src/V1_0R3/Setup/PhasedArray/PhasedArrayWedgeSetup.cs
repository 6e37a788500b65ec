/*
 * Describes a phased-array wedge by Model, Serie, serial number, angle, height, length, width,
 * pocket depth, velocity and a nested offset. Its value equality tolerates small differences in
 * the doubles.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        #region Methods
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

            // Every string and the offset go through the static object.Equals, so any of them may
            // be null on either side and two nulls count as a match. When both offsets are set,
            // the offset check calls PhasedArrayWedgeOffsetSetup.Equals.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber) && Comparison.AreApproximatelyEqual(Angle, other.Angle)
                && Comparison.AreApproximatelyEqual(Height, other.Height) && Comparison.AreApproximatelyEqual(Length, other.Length)
                && Comparison.AreApproximatelyEqual(Width, other.Width) && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth)
                && Comparison.AreApproximatelyEqual(Velocity, other.Velocity) && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // Null and other types fail the type test and return false.
            return obj is PhasedArrayWedgeSetup && this.Equals(obj as PhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Fields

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
    }
}
