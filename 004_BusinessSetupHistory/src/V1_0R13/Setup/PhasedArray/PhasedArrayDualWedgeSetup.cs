using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Description of a complete wedge.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Gets or sets the model name of the wedge.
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
        /// Gets or sets a value indicating whether the wedge has a damping element.
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Gets or sets the angle (in degrees).
        /// </summary>
        public double Angle;

        /// <summary>
        /// Gets or sets the roof angle (in degrees).
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Gets or sets the squint angle (in degrees).
        /// </summary>
        public double SquintAngle;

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
        /// Gets or sets the transducer separation (in metric millimeters).
        /// </summary>
        public double TransducerSeparation;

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
        /// ordinally, so two null serial numbers are equal. Damping must match exactly.
        /// </summary>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every angle, every dimension and the velocity use tolerance 1e-14. Offset is
            // compared by value, with nulls handled as for the strings.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            return obj is PhasedArrayDualWedgeSetup otherPhasedArrayDualWedgeSetup && Equals(otherPhasedArrayDualWedgeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
