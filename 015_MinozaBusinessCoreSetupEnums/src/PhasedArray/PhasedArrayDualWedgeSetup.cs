using System;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved dual wedge geometry, with identity strings, angles, dimensions, velocity and offset.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Gets or sets the model.
        /// </summary>
        /// <value>
        /// The phased array transducer model.
        /// </value>
        public string Model;

        /// <summary>
        /// Gets or sets the serie.
        /// </summary>
        /// <value>
        /// The phased array transducer serie.
        /// </value>
        public string Serie;

        /// <summary>
        /// Gets or sets the serial number.
        /// </summary>
        /// <value>
        /// The transducer serial number.
        /// </value>
        public string SerialNumber;

        /// <summary>
        /// Gets or sets the damping.
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Gets or sets the wedge angle.
        /// </summary>
        public double Angle;

        /// <summary>
        /// Gets or sets the roof angle.
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Gets or sets the squint angle.
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public double Height;

        /// <summary>
        /// Gets or sets the length.
        /// </summary>
        public double Length;

        /// <summary>
        /// Wedge width
        /// </summary>
        public double Width;

        /// <summary>
        /// Double Crystal, distance between transducer and chip center
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Single, double or custom wedge
        /// </summary>
        public ProbeConfigurationType ConfigurationType;

        /// <summary>
        /// Gets or sets the velocity.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Wedge offset
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Part Diameter in millimeters
        /// </summary>
        public double PartDiameter;

        /// <summary>
        /// Wedge part like Flat and Prismatic
        /// </summary>
        public WedgePartType WedgePart;

        /// <summary>
        /// Check two equality from object
        /// </summary>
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

            // Static Equals is null-safe: null matches only null. Strings then compare ordinally
            // and case-sensitively, so "abc" and "ABC" are unequal. The enums are boxed and
            // compared by value. Two null offsets are equal. Every double uses an explicit 1e-14
            // tolerance.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1e-14)
                   && Equals(ConfigurationType, other.ConfigurationType)
                   && Equals(WedgePart, other.WedgePart)
                   && Equals(Offset, other.Offset);
        }

        /// <summary>
        /// Check two equality from object
        /// </summary>
        public override bool Equals(object obj)
        {
            // The as cast accepts derived instances and turns other objects into null, which
            // yields false.
            var value = obj as PhasedArrayDualWedgeSetup;

            return value != null && this.Equals(value);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
