using BusinessSetupHistory.V1_0R15.Setup.Enums;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// A probe assembly: pulser and receiver transducers with a single or a dual wedge.
    /// </summary>
    public class PhasedArrayProbeSetup : System.IEquatable<PhasedArrayProbeSetup>
    {
        #region Fields

        public PhasedArrayProbeType ProbeType;
        public bool IsIntegratedWedge;
        public PhasedArrayTransducerSetup Pulser;
        public PhasedArrayTransducerSetup Receiver;
        public PhasedArrayWedgeSetup Wedge;
        public PhasedArrayDualWedgeSetup DualWedge;
        public ProbeOrientation Orientation;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayProbe is equal to another PhasedArrayProbe.
        /// </summary>
        /// <param name="other">The other PhasedArrayProbe.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayProbeSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Sub-parts go through static Equals, so a wedge left null on both probes matches,
            // while one null and one set wedge never do.
            return ProbeType == other.ProbeType
                   && IsIntegratedWedge == other.IsIntegratedWedge
                   && Equals(Pulser, other.Pulser) && Equals(Receiver, other.Receiver)
                   && Equals(Wedge, other.Wedge) && Equals(DualWedge, other.DualWedge)
                   && Orientation == other.Orientation;
        }

        /// <summary>
        ///     Determines whether the specified <see cref="System.Object" /> is equal to this instance.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        ///     <c>True</c> if the specified <see cref="System.Object" /> is equal to this instance; otherwise, <c>false</c>
        ///     .
        /// </returns>
        public override bool Equals(object obj)
        {
            return obj is PhasedArrayProbeSetup probe && Equals(probe);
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
