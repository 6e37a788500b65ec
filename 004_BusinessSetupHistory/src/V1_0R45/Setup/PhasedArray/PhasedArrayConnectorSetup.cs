/*
 * Describes one phased-array connector: its identifier, the probe and adapter attached to it,
 * pulse safety, pulser polarity and an element offset. Equality compares the scalar fields first,
 * then the probe and the adapter by value.
 */
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.PhasedArray
{
    /// <summary>
    /// Connectors that differ only in Identifier are not equal.
    /// </summary>
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public PulserPolarity PulserPolarity;
        public uint ElementOffset;

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Probe and Adapter go through static object.Equals, so two nulls match, one null
            // fails, and two instances are compared by their own Equals.
            return this.Identifier == other.Identifier
                   && this.PulseSafety == other.PulseSafety
                   && this.PulserPolarity == other.PulserPolarity
                   && this.ElementOffset == other.ElementOffset
                   && Equals(this.Probe, other.Probe)
                   && Equals(this.Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Does nothing here
            return 0;
        }
    }
}
