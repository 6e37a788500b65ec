/*
 * Describes a probe fitted to a connector: an identifier, the probe, pulser and receiver element
 * offsets, whether a receiver is present, and a positioning setup for each side. Equality covers
 * all of them.
 */
using System;
using BusinessSetupHistory.V1_0R48.Setup.Enums;

namespace BusinessSetupHistory.V1_0R48.Setup.PhasedArray
{
    public class PhasedArrayProbeAssemblySetup : IEquatable<PhasedArrayProbeAssemblySetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public uint PulserElementOffset;
        public uint ReceiverElementOffset;
        public bool HasReceiver;
        public ProbePositioningSetup PulserPositioningSetup;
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

            // The integer fields are tested first. Probe and both positioning setups go through
            // static object.Equals, so two nulls match; the receiver positioning is compared even
            // when HasReceiver is false.
            return Identifier == other.Identifier &&
                   PulserElementOffset == other.PulserElementOffset &&
                   ReceiverElementOffset == other.ReceiverElementOffset &&
                   Equals(Probe, other.Probe) &&
                   HasReceiver == other.HasReceiver &&
                   Equals(PulserPositioningSetup, other.PulserPositioningSetup) &&
                   Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayProbeAssemblySetup);
        }
        
        // this method is here to avoid a compiler warning even though we don't use that GetHashCode anywhere
        public override int GetHashCode()
        {
            return 0;
        }
    }
}
