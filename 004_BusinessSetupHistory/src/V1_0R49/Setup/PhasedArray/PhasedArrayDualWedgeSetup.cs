/*
 * Holds the identity, geometry, velocity, offset and part data of a dual wedge used by a
 * phased-array probe, and decides whether two such wedges describe the same setup.
 * PhasedArrayProbeSetup reaches this class through its DualWedge field. It compares it with the
 * static object.Equals, which lands in the object override here and then in the typed Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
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
        public double PartDiameter;
        public WedgePartType WedgePart;

        #region Equality Members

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

            // The strings, the two enums and Offset go through static object.Equals, so a null on
            // both sides counts as a match and a null on one side as a mismatch. Offset then
            // relies on its own Equals override. Each double only has to agree within 1E-14, and
            // the chain stops at the first mismatch.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && Damping == other.Damping &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle, 1E-14) && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1E-14) &&
                Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1E-14)
                && Comparison.AreApproximatelyEqual(Height, other.Height, 1E-14) && Comparison.AreApproximatelyEqual(Length, other.Length, 1E-14) &&
                Comparison.AreApproximatelyEqual(Width, other.Width, 1E-14)
                && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1E-14) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1E-14)
                && Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1E-14) && Equals(ConfigurationType, other.ConfigurationType) &&
                 Equals(WedgePart, other.WedgePart) && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // Anything that is not a dual wedge becomes null and yields false.
            PhasedArrayDualWedgeSetup otherPhasedArrayProbeSetup = obj as PhasedArrayDualWedgeSetup;
            return otherPhasedArrayProbeSetup != null && Equals(otherPhasedArrayProbeSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
