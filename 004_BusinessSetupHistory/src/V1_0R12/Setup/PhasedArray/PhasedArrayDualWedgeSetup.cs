using System;
using BaseUtil.Net.Math;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    /// <summary>
    /// Dual Wedge used with PhasedArray probe.
    /// </summary>
    [Setup("BusinessSetupHistory", "CND.PA.DUALWEDGE", "PhasedArray", IsRootSetup = true)]
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        /// <summary>
        /// Gets or sets the model of the Dual Wedge.
        /// </summary>
        public string Model;

        /// <summary>
        /// Gets or sets the serie of the Dual Wedge.
        /// </summary>
        public string Serie;

        /// <summary>
        /// Gets or sets the serial number of the Dual Wedge.
        /// </summary>
        public string SerialNumber;

        /// <summary>
        /// Gets or sets the damping state of the Dual Wedge.
        /// </summary>
        public bool Damping;

        /// <summary>
        /// Gets or sets the wedge angle.
        /// </summary>
        public double Angle;

        /// <summary>
        /// Gets or sets the angle between the normal of the sole of the wedge and the normal of the 0° roof of the wedge.
        /// </summary>
        public double RoofAngle;

        /// <summary>
        /// Gets or sets the angle between the X axis of the sole of the wedge and the X axis of the roof of the wedge. It can also be seen as the angle between the X axis of the wedge holder and the X axis of the roof of the wedge.
        /// </summary>
        public double SquintAngle;

        /// <summary>
        /// Gets or sets the height of the wedge.
        /// </summary>
        public double Height;

        /// <summary>
        /// Gets or sets the length of the wedge.
        /// </summary>
        public double Length;

        /// <summary>
        /// Gets or sets the width of the wedge.
        /// </summary>
        public double Width;

        /// <summary>
        /// Gets or sets the separation between the two transducers.
        /// </summary>
        public double TransducerSeparation;

        /// <summary>
        /// Gets or sets the sound velocity in the wedge.
        /// </summary>
        public double Velocity;

        /// <summary>
        /// Gets or sets the wedge offsets.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        /// <inheritdoc/>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            // Null is never equal. The same reference is equal without comparing fields.
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Strings use static object.Equals, so null Model, Serie or SerialNumber compare
            // without throwing, and two nulls are equal. Every angle, dimension, separation and
            // velocity uses the explicit 1e-14 tolerance. Offset may also be null on both sides.
            return Equals(Model, other.Model)
                   && Equals(Serie, other.Serie)
                   && Equals(SerialNumber, other.SerialNumber)
                   && Damping == other.Damping
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(RoofAngle, other.RoofAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(SquintAngle, other.SquintAngle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(TransducerSeparation, other.TransducerSeparation, 1e-14)
                   && Comparison.AreApproximatelyEqual(Velocity, other.Velocity, 1e-14)
                   && Equals(Offset, other.Offset);
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Null or a non-wedge object fails the cast and returns false instead of throwing.
            var probe = obj as PhasedArrayDualWedgeSetup;
            return probe != null && Equals(probe);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
