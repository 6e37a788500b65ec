/*
 * Describes a dual wedge: model, series and serial number, a damping flag, wedge, roof and squint
 * angles, height, length and width, transducer separation, velocity, configuration type and an
 * offset setup. Equals checks the strings, the flag and each double in turn, stopping at the first
 * mismatch, and the doubles must agree within 1e-14. The strings, the enum and Offset go through
 * the static object.Equals, so nulls are allowed, two nulls count as equal, and the offset
 * comparison continues into PhasedArrayWedgeOffsetSetup's own equality.
 */
using System;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The strings are matched by content and case-sensitively, because object.Equals calls
            // string's overridden Equals.
            return (Equals(Model, other.Model))
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && (Damping == other.Damping)
                   && (Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14))
                   && (Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14))
                   && (Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14))
                   && (Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14))
                   && (Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14))
                   && (Equals(ConfigurationType, other.ConfigurationType))
                   && (Equals(Offset, other.Offset));
        }

        public override bool Equals(Object obj)
        {
            PhasedArrayDualWedgeSetup toCompare = obj as PhasedArrayDualWedgeSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public string Model;
        public string Serie;
        public string SerialNumber;

        /// <summary>
        /// Damping
        /// enabled / disabled .
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Wedge angle in degrees.
        /// </summary>
        public double Angle;

        /// <summary>
        /// Wedge roof angle in degrees.
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Squint angle, in degrees.
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Wedge height in millimeters.
        /// </summary>
        public double Height;

        /// <summary>
        /// Wedge length in millimeters.
        /// </summary>
        public double Length;

        /// <summary>
        /// Wedge width in millimeters.
        /// </summary>
        public double Width;

        /// <summary>
        /// Primary/secondary element index intersection.
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Dual or HM.
        /// </summary>
        public ProbeConfigurationType ConfigurationType;

        /// <summary>
        /// in meter per second.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// May be null on either side; object.Equals in the comparison handles that.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        #endregion
    }
}
