using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Description of a wedge.
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        /// <summary>
        /// Gets or sets the model of the wedge.
        /// </summary>
        public string Model;

        /// <summary>
        /// Gets or sets the serie.
        /// </summary>
        public string Serie;

        /// <summary>
        /// Gets or sets the serial number of the wedge.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Gets or sets the angle (in degrees).
        /// </summary>
        public double Angle;

        /// <summary>
        /// Gets or sets the height (in metric millimeters).
        /// </summary>
        public double Height;

        /// <summary>
        /// Gets or sets the length (in metric millimeters).
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the width (in metric millimeters).
        /// </summary>
        public double Width;

        /// <summary>
        /// Gets or sets the pocket depth (in metric millimeters).
        /// </summary>
        public double PocketDepth;

        /// <summary>
        /// Gets or sets the velocity (in m/s).
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Gets or sets the offset setup.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Strings go through static object.Equals, which accepts nulls and compares content
        /// ordinally. Angle, dimensions and velocity use tolerance 1e-14. Offset is compared by
        /// value, and two null offsets are equal.
        /// </summary>
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return
                Equals(Model, other.Model) &&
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
            return obj is PhasedArrayWedgeSetup otherPhasedArrayWedgeSetup && Equals(otherPhasedArrayWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
