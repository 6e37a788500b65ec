namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using System;
    using BaseUtil.Net.Math;
    using Enums;

    /// <summary>
    /// Setup for a Conventional wedge
    /// </summary>
    public class ConventionalWedgeSetup : IEquatable<ConventionalWedgeSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalWedgeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ModelName, Serie and Offset on this instance must not be null, because their own
            // Equals is called; only SerialNumber goes through the null-tolerant object.Equals.
            // Strings match ordinally and case-sensitively, and WaveType must match exactly. The
            // eight doubles (angles in degrees, Delay in nanoseconds, lengths in millimetres,
            // Velocity in m/s) are compared within 1e-14. Evaluation stops at the first mismatch,
            // so the identity strings are checked before the measurements.
            return ModelName.Equals(other.ModelName) &&
                   Serie.Equals(other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Delay, other.Delay, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14) &&
                   Comparison.AreApproximatelyEqual(WedgeAngle, other.WedgeAngle, 1e-14) &&
                   Comparison.AreApproximatelyEqual(Inset, other.Inset, 1e-14) &&
                   WaveType.Equals(other.WaveType) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14) &&
                   Offset.Equals(other.Offset);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // Null or a different type fails the pattern match and gives false.
            return other is ConventionalWedgeSetup setup && Equals(setup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Type of instrument
        /// </summary>
        public string ModelName;

        /// <summary>
        /// Identifier of the instrument series
        /// </summary>
        public string Serie;

        /// <summary>
        /// Owner's serial number of the instrument
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// The angle of the wedge when it is used with a non integrated transducer, expressed in degree (°)
        /// </summary>
        public double Angle;

        /// <summary>
        /// The theoretical delay between when the signal arrives at the probe and when the waves reach the contact surface (step/scan-axis surface), expressed in nanosecond (ns)
        /// </summary>
        public double Delay;

        /// <summary>
        /// 	The length of the wedge (measured between the first and last points of contact with the UT-coupling bench), expressed in milimeter (mm)
        /// </summary>
        public double Length;

        /// <summary>
        /// The dimension of the wedge measured laterally to the beam path, expressed in milimeter (mm)
        /// </summary>
        public double Width;

        /// <summary>
        /// The height of the wedge (measured between the first and last points of contact with the UT-coupling bench), expressed in milimeter (mm)
        /// </summary>
        public double Height;

        /// <summary>
        /// The term wedge is arbitrarily used to designate other matching layers such as sweeper or seel shoe, possible values <see cref="WaveType"/>
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// The theoretical (original) longitudinal velocity of ultrasonic wave through the wedge material, expressed in meter per second (m/s)
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Wedge's offset setup
        /// </summary>
        public ConventionalWedgeOffsetSetup Offset;

        /// <summary>
        /// Angle between the beam axis and the wedge surface coupled at the transducer when the transducer is mounted at normal incidence on the wedge, expressed in degree (°)
        /// </summary>
        public double WedgeAngle;

        /// <summary>
        /// The distance from the front of the wedge to the transducer element, expressed in milimeter (mm)
        /// </summary>
        public double Inset;
    }
}
