using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R45.Setup.Conventional
{
    /// <summary>
    /// Device information of the attached probe.
    /// </summary>
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        /// <summary>
        /// Name of the attached probe.
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Device information.
        /// </summary>
        public string Serie;

        /// <summary>
        /// Device information.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Angle to primary (x-axis). Used for computing beam output angle. [degree]
        /// Default: 0
        /// </summary>
        public double Angle;

        /// <summary>
        /// Wedge delay. [ns]
        /// </summary>
        public double Delay;

        /// <summary>
        /// Probe data
        /// </summary>
        public double Length;

        /// <summary>
        /// Probe data
        /// </summary>
        public double Width;

        /// <summary>
        /// Probe data
        /// </summary>
        public double Height;

        /// <summary>
        /// Type of waves produced by wedge (longitudinal or transversal)
        /// </summary>
        public Enums.WaveType WaveType;

        /// <summary>
        /// Wedge material velocity. [m/s]
        /// </summary>
        public double Velocity;

        /// <summary>
        /// See ConventionalProbeOffset. Mandatory, but might be 0.
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;

        /// <summary>
        /// Rotation around the primary axis. [degree]
        /// </summary>
        public double WedgeAngle;

        /// <summary>
        /// Wedge depth to centre of the active area of the probe surface. [mm]
        /// </summary>
        public double Inset;

        /// <summary>
        /// The strings and the wave type must match exactly, while every numeric field only needs
        /// to match within the tolerance of Comparison.AreApproximatelyEqual.
        /// </summary>
        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null)
            {
                return (false);
            }

            // The same instance is trivially equal, so the field-by-field comparison is skipped.
            if (ReferenceEquals(this, other))
            {
                return (true);
            }

            // Static object.Equals treats two nulls as equal and a single null as unequal, so
            // unset names or a missing Offset do not throw. For two offsets it defers to the
            // tolerant comparison in ConventionalWedgeOffsetSetup.
            return (
                Equals(ModelName, other.ModelName) &&
                Equals(Serie, other.Serie) &&
                Equals(SerialNumber, other.SerialNumber) &&
                Comparison.AreApproximatelyEqual(Angle, other.Angle) &&
                Comparison.AreApproximatelyEqual(Delay, other.Delay) &&
                Comparison.AreApproximatelyEqual(Length, other.Length) &&
                Comparison.AreApproximatelyEqual(Width, other.Width) &&
                Comparison.AreApproximatelyEqual(Height, other.Height) &&
                Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle) &&
                Comparison.AreApproximatelyEqual(Inset, other.Inset) &&
                WaveType.Equals(other.WaveType) &&
                Comparison.AreApproximatelyEqual(Velocity, other.Velocity) &&
                Equals(Offset, other.Offset)
                );
        }

        public override bool Equals(object other)
        {
            // A null or an object of another type fails the cast and compares unequal.
            var otherAsTargetType = other as ConventionalWedgeSetup;
            return otherAsTargetType != null && Equals(otherAsTargetType);
        }

        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }
    }
}
