using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R15.Setup.PhasedArray
{
    /// <summary>
    /// Represents the PhasedArray connector setup.
    /// </summary>
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        #region Fields

        /// <summary>
        /// Connector identifier, compared by Equals.
        /// </summary>
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;

        #endregion

        #region Methods

        /// <summary>
        ///     Determines whether the specified PhasedArrayConnectorSetup is equal to this instance.
        /// </summary>
        /// <param name="other">The other PhasedArrayConnectorSetup.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // Probe and Adapter go through static Equals, so two nulls match and one null never
            // matches a set value. PulserVoltage is held to a 1e-14 tolerance.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) && ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) && Equals(Adapter, other.Adapter);
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        ///   <c>True</c> if the specified<see cref="object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object other)
        {
            // The pattern match turns null or a foreign type into false.
            return other is PhasedArrayConnectorSetup connector &&
                   Equals(connector);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>The hash code</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper",
            "BaseObjectGetHashCodeCallInGetHashCode")]
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
