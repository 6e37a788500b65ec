/*
 * Describes a dual wedge by its identifying text (model, series, serial number), damping flag,
 * angles, dimensions, transducer separation, velocity, configuration type and offset, and gives it
 * value equality. String fields compare by value and may be null on either side. The double fields
 * use a 1e-14 tolerance. Offset is compared through PhasedArrayWedgeOffsetSetup, where the default
 * library tolerance applies instead.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup:IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Properties

        public String Model;
        public String Serie;
        public String SerialNumber;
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
        #endregion

        #region Public functions

        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // Inside this class the two-argument Equals resolves to the static object.Equals. It
            // returns true for two nulls and false for one null; otherwise it calls the first
            // argument's Equals. The enum ConfigurationType is boxed there and compared by value.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber) && Damping == other.Damping &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14) && 
                   Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14) && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) && 
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) && 
                   Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14) && 
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Equals(ConfigurationType, other.ConfigurationType) && Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // Casting with as turns a null or foreign object into null, which short-circuits to
            // false.
            PhasedArrayDualWedgeSetup wedge = obj as PhasedArrayDualWedgeSetup;
            return wedge != null && Equals(wedge);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
