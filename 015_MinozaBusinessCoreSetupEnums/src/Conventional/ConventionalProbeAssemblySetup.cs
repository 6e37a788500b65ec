/*
 * Pairs a pulser probe and a receiver probe with their indices and positioning, and compares two
 * assemblies by those six values.
 */
using System;

namespace Minoza.BusinessCore.Setup.Conventional
{
    public class ConventionalProbeAssemblySetup : IEquatable<ConventionalProbeAssemblySetup>
    {
        public uint Identifier;
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public uint PulserIndex;
        public uint ReceiverIndex;
        public ProbePositioningSetup PulserPositioningSetup;
        public ProbePositioningSetup ReceiverPositioningSetup;

        public bool Equals(ConventionalProbeAssemblySetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier is not part of the comparison, so two assemblies with different
            // identifiers but the same probes, indices and positioning are equal. Static Equals
            // lets any reference field be null on both sides.
            return Equals(ProbePulser, other.ProbePulser) &&
                   Equals(ProbeReceiver, other.ProbeReceiver) &&
                   PulserIndex == other.PulserIndex &&
                   ReceiverIndex == other.ReceiverIndex &&
                   Equals(PulserPositioningSetup, other.PulserPositioningSetup) &&
                   Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as ConventionalProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal assemblies on equal hashes while their fields stay
            // mutable.
            return 0;
        }
    }
}
