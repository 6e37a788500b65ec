/*
 * Describes a dual wedge by model, series and serial number, damping, its angles, size, transducer
 * separation and velocity, plus an offset setup, and compares two wedges by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayDualWedgeSetup : IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Descriptors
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
        public double Velocity;

        /// <summary>
        /// May be null, in which case Equals needs the other wedge's Offset to be null as well.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;
        #endregion

        #region Public methods
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if(other == null)
                return false;

            if(ReferenceEquals(this, other))
                return true;

            // Strings go through the static object.Equals, so null matches only null and set
            // strings must match character for character, case included. The eight doubles share a
            // tolerance argument of 1e-14, and Damping must match exactly. The offset setups are
            // compared last, through their own Equals.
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

        public override bool Equals(object obj)
        {
            // A null or differently typed argument becomes null through the as-cast and so gives
            // false.
            var setup = obj as PhasedArrayDualWedgeSetup;

            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
