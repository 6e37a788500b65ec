using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// Wedge for a dual probe, compared field by field with every angle and length held to a 1e-14
    /// tolerance.
    /// </summary>
    public class PhasedArrayDualWedgeSetup : System.IEquatable<PhasedArrayDualWedgeSetup>
    {
        #region Fields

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
        /// Compared through PhasedArrayWedgeOffsetSetup.Equals, which uses Comparison's default
        /// tolerance rather than 1e-14.
        /// </summary>
        public PhasedArrayWedgeOffsetSetup Offset;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayDualWedge is equal to this instance.
        /// </summary>
        /// <param name="other">
        ///     The other PhasedArrayDualWedge.
        /// </param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayDualWedgeSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Static Equals lets a null Model, Serie or SerialNumber compare without throwing, and
            // two nulls count as equal.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber)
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

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise,
        ///     <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayDualWedgeSetup wedge && Equals(wedge);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        ///     The hash code
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
