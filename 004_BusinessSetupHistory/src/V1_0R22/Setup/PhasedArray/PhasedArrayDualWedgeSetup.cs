/*
 * Decides when two dual wedges of a phased-array probe count as the same. The three text fields,
 * the damping flag and the configuration enum must match exactly, every angle, dimension and the
 * velocity must agree within 1e-14, and the Offset object is left to its own Equals.
 */
using BaseUtil.Net.Math;
using System;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        public string Model;
        public string Serie;
        public string SerialNumber;
        public bool Damping;
        public double Angle;
        public double RoofAngle;
        public double SquintAngle;
        public double Height;
        public double Length;
        public double Width;
        public double TransducerSeparation;
        public ProbeConfigurationType ConfigurationType;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;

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

            const double epsilon = 1e-14;

            // Equals with two arguments is static object.Equals here. The strings compare by value
            // and match when both are null, the enum is boxed and compared by value, and a null
            // Offset only matches another null Offset.
            return
                Equals(Model, other.Model) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, epsilon) &&
                Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, epsilon) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, epsilon) &&
                Comparison.AreApproximatelyEqual(Height, other.Height, epsilon) &&
                Comparison.AreApproximatelyEqual(Length, other.Length, epsilon) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, epsilon) &&
                Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, epsilon) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, epsilon) &&
                Equals(ConfigurationType, other.ConfigurationType) &&
                Equals(Offset, other.Offset);
        }

        /// <summary>
        /// A null or non-PhasedArrayDualWedgeSetup argument yields false through the as-cast before
        /// the typed comparison runs.
        /// </summary>
        public override bool Equals(object obj)
        {
            PhasedArrayDualWedgeSetup castOther = obj as PhasedArrayDualWedgeSetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
