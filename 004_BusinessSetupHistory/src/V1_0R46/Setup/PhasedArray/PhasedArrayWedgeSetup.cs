using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R46.Setup.PhasedArray
{
    /// <summary>
    /// Wedge identity and geometry record; strings compare exactly, measurements within 1e-14,
    /// nested records through their own Equals.
    /// </summary>
    public class PhasedArrayWedgeSetup : IEquatable<PhasedArrayWedgeSetup>
    {
        public string Model;

        public string Serie;

        public string SerialNumber;

        /// <summary>
        ///     Wedge refracted angle in deg.
        /// </summary>
        public double Angle;

        /// <summary>
        ///     Wedge height in mm
        /// </summary>
        public double Height; //in mm

        /// <summary>
        ///     Wedge length in mm
        /// </summary>
        public double Length; //in mm

        /// <summary>
        ///     Wedge width in mm
        /// </summary>
        public double Width; //in mm

        /// <summary>
        ///     Wedge pocket depth in mm
        /// </summary>
        public double PocketDepth; //in mm

        /// <summary>
        ///     Wedge velocity. in m/s
        /// </summary>
        public double Velocity;

        /// <summary>
        ///     Wedge offset.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        public PhasedArrayWedgeCalibrationProfileSetup CalibrationProfile;

        #region Equals Code ...

        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other == null)
                return false;

            if (this == other)
                return true;

            // Static Equals treats two null strings or two null nested records as equal, and one
            // null as different.
            return Equals(Model, other.Model)
                && Equals(Serie, other.Serie)
                && Equals(SerialNumber, other.SerialNumber)
                && Angle.AreApproximatelyEqual(other.Angle, 1e-14)
                && Height.AreApproximatelyEqual(other.Height, 1e-14)
                && Length.AreApproximatelyEqual(other.Length, 1e-14)
                && Width.AreApproximatelyEqual(other.Width, 1e-14)
                && PocketDepth.AreApproximatelyEqual(other.PocketDepth, 1e-14)
                && Velocity.AreApproximatelyEqual(other.Velocity, 1e-14)
                && Equals(Offset, other.Offset)
                && Equals(CalibrationProfile, other.CalibrationProfile);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PhasedArrayWedgeSetup);
        }

        /// <summary>
        /// Constant hash stays consistent with the tolerant Equals, so equal wedges always hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        #endregion
    }
}
