/*
 * Describes a phased-array wedge: model, series and serial strings, angle, three dimensions,
 * pocket depth, velocity and a nested offset. Equals compares the strings through object.Equals
 * and the doubles within 1e-14. The offset goes to PhasedArrayWedgeOffsetSetup.
 */
using System;

namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        /// <summary>
        ///     Distance along the wave propagation direction
        /// </summary>
        public double Height;

        /// <summary>
        ///     Distance along the TransducerSetup.PrimaryAxis direction
        /// </summary>
        public double Length;

        /// <summary>
        ///     Distance along the TransducerSetup.SecondaryAxis direction
        /// </summary>
        public double Width;
        /// <summary>
        /// Distance between the wedge ground and the probe
        /// </summary>
        public double PocketDepth;
        /// <summary>
        /// Compared within the 1e-14 tolerance, like the other doubles.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// May be null; Equals matches a null offset only against another null.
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

            // object.Equals on the strings accepts null on either side and compares ordinally. Two
            // wedges whose Model fields are both null still pass the first check.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) && Equals(Offset, other.Offset);
        }

        /// <summary>
        /// A null or different-type argument fails the as cast and returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayWedgeSetup wedge;
            wedge = obj as PhasedArrayWedgeSetup;
            return wedge != null && Equals(wedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
