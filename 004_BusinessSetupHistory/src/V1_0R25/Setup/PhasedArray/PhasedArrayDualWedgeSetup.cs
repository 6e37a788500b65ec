using System;
using BusinessSetupHistory.V1_0R25.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Describe a dual wedge probe
    /// </summary>
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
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

        /// <summary>
        /// Indicate if the wedge is damped
        /// </summary>
        public bool Damping;

        // === Wedge properties

        /// <summary>
        /// Wedge angle (incidence angle)
        /// </summary>
        public double Angle;

        /// <summary>
        /// The roof's angle measured bounded by the central axis of the element (see FOCUS Part#: SW-1.1.1.9.1.121)
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Wedge squint
        /// </summary>
        public double SquintAngle;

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
        /// The distance between the primary and secondary elements
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Configuration type of dual (V or W)
        /// </summary>
        public ProbeConfigurationType ConfigurationType;

        /// <summary>
        /// Wedge velocity
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Wedge offset ?
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Identification fields, the damping flag and the configuration type must match. Angles,
        /// dimensions, separation and velocity use a 1e-14 tolerance.
        /// </summary>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static Equals treats two null strings as equal and does not throw on a null
            // name.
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
                   && Equals(ConfigurationType, other.ConfigurationType)
                   && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj) => Equals(obj as PhasedArrayDualWedgeSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
