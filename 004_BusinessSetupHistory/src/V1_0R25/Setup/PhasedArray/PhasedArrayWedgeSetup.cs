using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Describe a phased array wedge
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        // === Physical object identification

        /// <summary>
        /// Model name
        /// </summary>
        public string Model;

        /// <summary>
        /// Serie name
        /// </summary>
        public string Serie;

        /// <summary>
        /// Serial number
        /// </summary>
        public string SerialNumber;

        // === Wedge properties

        /// <summary>
        /// Wedge angle (incidence angle)
        /// </summary>
        public double Angle;

        /// <summary>
        ///  Wedge height
        /// </summary>
        public double Height;

        /// <summary>
        /// Wedge length
        /// </summary>
        public double Length;

        /// <summary>
        /// Wedge width
        /// </summary>
        public double Width;

        /// <summary>
        /// Wedge pocket depth
        /// </summary>
        public double PocketDepth;

        /// <summary>
        /// Wedge velocity
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Wedge offset ?
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Names are compared null-safely. Dimensions, angle and velocity use a 1e-14 tolerance,
        /// and Offset uses its own comparison.
        /// </summary>
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj) => Equals(obj as PhasedArrayWedgeSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
