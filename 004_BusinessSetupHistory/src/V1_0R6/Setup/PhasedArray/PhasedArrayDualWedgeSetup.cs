using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// Represents a phased array dual wedge setup
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Model Name
        /// </summary>
        public string Model;

        /// <summary>
        /// Model serie name
        /// </summary>
        public string Serie;

        /// <summary>
        /// Model serial number
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// If the wedge is damped
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Wedge angle in degrees
        /// </summary>
        public double Angle;

        /// <summary>
        /// Roof wedge tilt angle
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Wedge squint offset from base plane
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Wedge height in millimeters
        /// </summary>
        public double Height;

        /// <summary>
        /// Wedge length in millimeters
        /// </summary>
        public double Length;

        /// <summary>
        /// Width wedge width in millimeters
        /// </summary>
        public double Width;

        /// <summary>
        /// Transducer separation laterally in millimeters
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Velocity wedge velocity of sound in millimeters per second
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Offset
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="PhasedArrayDualWedgeSetup"/>, the two instances must be the same <see cref="Model"/>, <see cref="Serie"/>, <see cref="SerialNumber"/>, <see cref="Damping"/>,
        /// <see cref="Angle"/>, <see cref="RoofAngle"/>, <see cref="SquintAngle"/>, <see cref="Height"/>, <see cref="Length"/>, <see cref="Width"/>, <see cref="TransducerSeparation"/>, <see cref="Velocity"/> and <see cref="Offset"/>.
        /// </remarks>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals makes the three strings null-safe, and two null strings
            // count as equal. String matches are ordinal and case-sensitive, so a serial number
            // differing only in case marks a different wedge. Damping must match exactly, while
            // every angle, dimension and Velocity may differ by up to 1e-14. Offset is equal when
            // both are null; otherwise its own Equals decides, and one null makes them unequal.
            return Equals(this.Model, other.Model) &&
                    Equals(this.Serie, other.Serie) &&
                    Equals(this.SerialNumber, other.SerialNumber) &&
                    this.Damping == other.Damping &&
                    Comparison.AreApproximatelyEqual(this.Angle, other.Angle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.RoofAngle, other.RoofAngle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.SquintAngle, other.SquintAngle, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.Height, other.Height, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.Length, other.Length, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.Width, other.Width, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.TransducerSeparation, other.TransducerSeparation, 1e-14) &&
                    Comparison.AreApproximatelyEqual(this.Velocity, other.Velocity, 1e-14) &&
                    Equals(this.Offset, other.Offset);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // A null argument, or one that is not a PhasedArrayDualWedgeSetup, fails the as cast
            // and compares unequal without reaching the typed Equals.
            var phasedArrayDualWedgeSetup = obj as PhasedArrayDualWedgeSetup;
            return phasedArrayDualWedgeSetup != null && this.Equals(phasedArrayDualWedgeSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="PhasedArrayDualWedgeSetup"/>.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
