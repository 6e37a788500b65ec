/*
 * Pairs a pulser probe and a receiver probe with their indices and positioning records, and
 * defines equality by passing each part to its own Equals.
 */
namespace BusinessSetupHistory.V1_0R49.Setup.Conventional
{
    using System;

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

            // Identifier takes no part in the comparison, so two assemblies that differ only in
            // Identifier are equal. The probe and positioning fields go through static
            // object.Equals, so a null on both sides matches.
            return Equals(this.ProbePulser, other.ProbePulser) &&
                   Equals(this.ProbeReceiver, other.ProbeReceiver) &&
                   this.PulserIndex == other.PulserIndex &&
                   this.ReceiverIndex == other.ReceiverIndex &&
                   Equals(this.PulserPositioningSetup, other.PulserPositioningSetup) &&
                   Equals(this.ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as ConventionalProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            // Constant hash: equal instances always collide, and Equals decides.
            return 0;
        }
    }
}
