using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.PhasedArray
{
    /// <summary>
    /// Single wedge. It has PocketDepth where the dual wedge has roof, squint, separation and
    /// damping.
    /// </summary>
    public class PhasedArrayWedgeSetup : System.IEquatable<PhasedArrayWedgeSetup>
    {
        #region Fields

        public string Model;
        public string Serie;
        public string SerialNumber;
        public double Angle;
        public double Height;
        public double Length;
        public double Width;
        public double PocketDepth;
        public double Velocity;
        public PhasedArrayWedgeOffsetSetup Offset;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayWedge is equal to another PhasedArrayWedge.
        /// </summary>
        /// <param name="other">The other PhasedArrayWedge.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayWedgeSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Static Equals on the strings accepts null on either side. The numbers use a 1e-14
            // tolerance.
            return Equals(Model, other.Model) && Equals(Serie, other.Serie) && Equals(SerialNumber, other.SerialNumber)
                   && Comparison.AreApproximatelyEqual(Angle, other.Angle, 1e-14)
                   && Comparison.AreApproximatelyEqual(Height, other.Height, 1e-14)
                   && Comparison.AreApproximatelyEqual(Length, other.Length, 1e-14)
                   && Comparison.AreApproximatelyEqual(Width, other.Width, 1e-14)
                   && Comparison.AreApproximatelyEqual(PocketDepth, other.PocketDepth, 1e-14)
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
            return obj is PhasedArrayWedgeSetup wedge && Equals(wedge);
        }

        /// <summary>
        ///     Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
