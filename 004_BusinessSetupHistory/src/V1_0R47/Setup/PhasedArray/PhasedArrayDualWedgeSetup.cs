/*
 * Describes a dual wedge by its model, series and serial number, damping flag, angles, dimensions,
 * transducer separation, velocity, configuration type and offset, plus a part diameter and wedge
 * part type. It compares two such descriptions field by field. Doubles match within the tolerance
 * 1e-14 passed to Comparison.AreApproximatelyEqual, while strings, enums and the flag must match
 * exactly.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Fields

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
        //dual
        public double PartDiameter;
        public WedgePartType WedgePart;

        #endregion

        #region Equatable

        /// <summary>
        /// Returns false for a null argument and true for the same instance before any field is
        /// read.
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

            // The static object.Equals calls are null-safe: two nulls match and one null does not.
            // Otherwise the value's own Equals decides, which is an ordinal comparison for strings
            // and whatever PhasedArrayWedgeOffsetSetup defines for Offset.
            return Equals(Model, other.Model) &&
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
                Comparison.AreApproximatelyEqual(PartDiameter, other.PartDiameter, 1e-14) &&
                Equals(ConfigurationType, other.ConfigurationType) &&
                Equals(WedgePart, other.WedgePart) &&
                Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            var other = obj as PhasedArrayDualWedgeSetup;
            return other != null && Equals(other);
        }

        //When overriding Equals(), have to override GetHashCode()
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
