/*
 * Describes a dual wedge by its identifying strings, damping flag, angles, dimensions, transducer
 * separation, configuration type, velocity and offset, and compares two wedges by value. The
 * strings, the flag and the enum must match exactly. The eight doubles use a tolerance argument of
 * 1e-14, while Offset is compared through PhasedArrayWedgeOffsetSetup.Equals, which passes no
 * tolerance argument.
 */
using System;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Public properties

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
        #endregion

        #region Equality members
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The two-argument Equals here is the static object.Equals. Two null strings match, a
            // single null does not, and non-null strings compare by ordinal content. The boxed
            // ConfigurationType values compare by value, and a null Offset matches only another
            // null Offset.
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
                   Equals(ConfigurationType, other.ConfigurationType) &&
                   Equals(Offset, other.Offset);
        }

        public override bool Equals(object obj)
        {
            // A null argument or an object of another type becomes null here, which yields false.
            PhasedArrayDualWedgeSetup setup = obj as PhasedArrayDualWedgeSetup;
            return (!ReferenceEquals(setup, null) && this.Equals(setup));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
