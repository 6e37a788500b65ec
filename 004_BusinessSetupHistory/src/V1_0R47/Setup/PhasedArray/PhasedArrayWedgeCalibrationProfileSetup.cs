namespace BusinessSetupHistory.V1_0R47.Setup.PhasedArray
{
    using System;
    using BaseUtil.Net.Math;

    /// <summary>
    /// Setup for a Phased Array wedge calibration profile
    /// </summary>
    public class PhasedArrayWedgeCalibrationProfileSetup : IEquatable<PhasedArrayWedgeCalibrationProfileSetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(PhasedArrayWedgeCalibrationProfileSetup other)
        {
            // IsProfiled is compared exactly. The five dimensions go through
            // Comparison.AreApproximatelyEqual with its default tolerance, not the explicit 1e-14
            // passed elsewhere. The first mismatch returns false without checking the rest.
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return IsProfiled.Equals(other.IsProfiled) &&
                   Comparison.AreApproximatelyEqual(NominalWedgeAngle, other.NominalWedgeAngle) &&
                   Comparison.AreApproximatelyEqual(NominalTertiaryOffset, other.NominalTertiaryOffset) &&
                   Comparison.AreApproximatelyEqual(NominalHeight, other.NominalHeight) &&
                   Comparison.AreApproximatelyEqual(NominalLength, other.NominalLength) &&
                   Comparison.AreApproximatelyEqual(WedgeDiameter, other.WedgeDiameter);
        }

        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeCalibrationProfileSetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // A constant keeps the hash consistent with a tolerance-based Equals: values that
            // compare equal always share it, and every instance lands in the same bucket.
            return 0;
        }

        /// <summary>
        /// The wedge is profiled
        /// </summary>
        public bool IsProfiled;

        /// <summary>
        /// The nominal wedge angle (from vertical), expressed in degree (°)
        /// </summary>
        public double NominalWedgeAngle;

        /// <summary>
        /// The nominal target offset between the entry and exit point in an auxiliary block with a UT beam refracted at 45° in shear wave in steel block, expressed in milimeter (mm)
        /// </summary>
        public double NominalTertiaryOffset;

        /// <summary>
        /// The nominal wedge height, expressed in milimeter (mm)
        /// </summary>
        public double NominalHeight;

        /// <summary>
        /// The nominal wedge length, expressed in milimeter (mm)
        /// </summary>
        public double NominalLength;

        /// <summary>
        /// The nominal wedge diameter, expressed in milimeter (mm)
        /// </summary>
        public double WedgeDiameter;
    }
}
