/*
 * Describes a conventional wedge by its identifying strings, geometry, wave type, velocity and
 * offset, and compares two wedges field by field. Strings must match exactly, doubles within 1e-14
 * through Comparison.AreApproximatelyEqual, and the offset through its own Equals.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R36.Setup.Enums;

namespace BusinessSetupHistory.V1_0R36.Setup.Conventional
{
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        public string ModelName;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        public double Delay;
        public double Length;
        public double Width;
        public double Height;
        public WaveType WaveType;
        public double Velocity;

        public ConventionalWedgeOffsetSetup Offset;

        public double WedgeAngle;
        public double Inset;

        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ModelName, Serie and Offset are dereferenced on this instance, so each must be
            // non-null or a NullReferenceException is thrown. SerialNumber goes through the static
            // Equals, so null is allowed there and two nulls match. The literal 1e-14 has the same
            // value as BusinessSetup.DoublePrecision.
            return ModelName.Equals(other.ModelName)
                    && Serie.Equals(other.Serie)
                    && Equals(SerialNumber, other.SerialNumber)
                    && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                    && Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14)
                    && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                    && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                    && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                    && Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14)
                    && Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14)
                    && WaveType == other.WaveType
                    && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                    && Offset.Equals(other.Offset);
        }

        public override bool Equals(object other)
        {
            // The pattern match rejects null and any object that is not a wedge before the typed
            // Equals runs; instances of derived types still pass.
            return (other is ConventionalWedgeSetup setup) && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
