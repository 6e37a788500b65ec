using System;

namespace Minoza.BusinessCore.Setup.PhasedArray
{
    /// <summary>
    /// Saved probe assembly: one probe, its pulser and receiver element offsets, and their
    /// positionings.
    /// </summary>
    public class PhasedArrayProbeAssemblySetup : IEquatable<PhasedArrayProbeAssemblySetup>
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public uint Identifier;

        /// <summary>
        /// Gets or sets the phased array probe.
        /// </summary>
        /// <value>
        /// The phased array probe.
        /// </value>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Gets or sets the pulser element offset.
        /// </summary>
        /// <value>
        /// The pulser element offset.
        /// </value>
        public uint PulserElementOffset;

        /// <summary>
        /// Gets or sets the ReceiverElementOffset.
        /// </summary>
        public uint ReceiverElementOffset;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PhasedArrayProbeAssemblySetup"/> has receiver.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has receiver; otherwise, <c>false</c>.
        /// </value>
        public bool HasReceiver;

        /// <summary>
        /// Gets or sets the pulser positioning.
        /// </summary>
        /// <value>
        /// The pulser positioning.
        /// </value>
        public ProbePositioningSetup PulserPositioningSetup;

        /// <summary>
        /// Gets or sets the receiver positioning.
        /// </summary>
        public ProbePositioningSetup ReceiverPositioningSetup;

        public bool Equals(PhasedArrayProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier and offsets are compared exactly. Probe and both positionings go through
            // static Equals, so null matches only null. ReceiverPositioningSetup is compared even
            // when HasReceiver is false.
            return Identifier == other.Identifier
                   && PulserElementOffset == other.PulserElementOffset
                   && ReceiverElementOffset == other.ReceiverElementOffset
                   && Equals(Probe, other.Probe)
                   && HasReceiver == other.HasReceiver
                   && Equals(PulserPositioningSetup, other.PulserPositioningSetup)
                   && Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals but puts every assembly in one bucket.
            return 0;
        }
    }
}
