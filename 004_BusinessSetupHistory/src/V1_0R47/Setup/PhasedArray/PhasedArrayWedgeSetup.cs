using System;

namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a Phased Array wedge
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        /// <summary>
        /// Equal to 1e-14. It applies to every scalar in this class but not to the nested offset
        /// and calibration profile, which keep the library's default tolerance.
        /// </summary>
        private const double TOLERANCE_VALUE = 0.00000000000001;

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals here is object.Equals: two nulls count as equal and one null
            // as different. Otherwise the string or nested override decides, so strings compare
            // ordinally and case-sensitively.
            return Equals(Model, other.Model) && 
                   Equals(Serie, other.Serie) &&
                   Equals(SerialNumber, other.SerialNumber) &&
                   Comparison.AreApproximatelyEqual(Angle, other.Angle, TOLERANCE_VALUE) &&
                   Comparison.AreApproximatelyEqual(Height, other.Height, TOLERANCE_VALUE) &&
                   Comparison.AreApproximatelyEqual(Length, other.Length, TOLERANCE_VALUE) &&
                   Comparison.AreApproximatelyEqual(Width, other.Width, TOLERANCE_VALUE) &&
                   Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, TOLERANCE_VALUE) &&
                   Comparison.AreApproximatelyEqual(Velocity, other.Velocity, TOLERANCE_VALUE) &&
                   Equals(Offset, other.Offset) &&
                   Equals(CalibrationProfile, other.CalibrationProfile);
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // The as cast turns null and foreign types into null, which the typed overload
            // rejects.
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Constant for the same reason as in the calibration profile: values compared with a
            // tolerance cannot be hashed from their fields and still stay consistent with Equals.
            return 0;
        }

        /// <summary>
        /// Type of wedge instrument
        /// </summary>
        public string Model;

        /// <summary>
        /// Identifier of the serie of instruments
        /// </summary>
        public string Serie;

        /// <summary>
        /// Owner's serial number of the wedge
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// The angle of a wedge when it is used, expressed in degree (°)
        /// </summary>
        public double Angle;

        /// <summary>
        /// The height of the wedge (measured between the first and last points of contact with the UT-coupling bench), expressed in milimeter (mm)
        /// </summary>
        public double Height;

        /// <summary>
        /// The length of the wedge (measured between the first and last points of contact with the UT-coupling bench), expressed in milimeter (mm)
        /// </summary>
        public double Length;

        /// <summary>
        /// The dimension of the wedge measured laterally (between the two Wedge Sides Planes) to the beam path, expressed in milimeter (mm)
        /// </summary>
        public double Width;

        /// <summary>
        /// The minimum distance between the part and the probe when the UT-coupling device allows to do an inspection, expressed in milimeter (mm)
        /// </summary>
        public double PocketDepth;

        /// <summary>
        /// The theoretical (original) longitudinal velocity of ultrasonic wave through the wedge material, expressed in meter per second (m/s)
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Offset setup
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <summary>
        /// Calibration profile setup
        /// </summary>
        public PhasedArrayWedgeCalibrationProfileSetup CalibrationProfile;
    }
}
