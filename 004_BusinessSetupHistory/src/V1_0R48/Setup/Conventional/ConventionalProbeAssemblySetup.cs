namespace BusinessSetupHistory.V1_0R48.Setup.Conventional
{
    using Enums;
    using System;

    /// <summary>
    /// Setup for a conventional probe assembly
    /// </summary>
    public class ConventionalProbeAssemblySetup : IEquatable<ConventionalProbeAssemblySetup>
    {
        /// <inheritdoc cref="IEquatable{T}.Equals(T)"/>
        public bool Equals(ConventionalProbeAssemblySetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // The two-argument Equals calls resolve to object.Equals, so probes or positioning
            // setups that are null on both sides compare equal. Identifier is not part of the
            // comparison, so assemblies that differ only in it are equal.
            return Equals(ProbePulser, other.ProbePulser) &&
                   Equals(ProbeReceiver, other.ProbeReceiver) &&
                   PulserIndex.Equals(other.PulserIndex) &&
                   ReceiverIndex.Equals(other.ReceiverIndex) &&
                   Equals(PulserPositioningSetup, other.PulserPositioningSetup) &&
                   Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            return Equals(other as ConventionalProbeAssemblySetup);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Constant, so any two assemblies share a hash code and Equals alone tells them apart
            // in hashed collections.
            return 0;
        }

        /// <summary>
        /// Identifier of the probe assembly
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Setup for the pulser probe 
        /// </summary>
        public ConventionalProbeSetup ProbePulser;

        /// <summary>
        /// Setup for the receiver probe 
        /// </summary>
        public ConventionalProbeSetup ProbeReceiver;

        /// <summary>
        /// Index of the pulser element
        /// </summary>
        public uint PulserIndex;

        /// <summary>
        /// Index of the receiver element
        /// </summary>
        public uint ReceiverIndex;

        /// <summary>
        /// Setup for the pulser positioning
        /// </summary>
        public ProbePositioningSetup PulserPositioningSetup;

        /// <summary>
        /// Setup for the receiver positioning
        /// </summary>
        public ProbePositioningSetup ReceiverPositioningSetup;
    }
}
