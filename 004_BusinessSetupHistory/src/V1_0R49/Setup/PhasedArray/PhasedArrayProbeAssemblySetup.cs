/*
 * Binds a phased-array probe to a connector. It holds its Identifier, the probe itself, the
 * element offsets for pulsing and receiving, whether a receiver is present, and how pulser and
 * receiver are positioned. Connectors compare their lists of these in order.
 */
using System;

namespace BusinessSetupHistory.V1_0R49.Setup.PhasedArray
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

        #region Equality Members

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

            // Identifiers, offsets and HasReceiver compare directly. The probe and both
            // positioning setups go through static object.Equals, so two nulls match.
            return Identifier == other.Identifier && PulserElementOffset == other.PulserElementOffset && ReceiverElementOffset == other.ReceiverElementOffset &&
                Equals(Probe, other.Probe) && HasReceiver == other.HasReceiver
                && Equals(PulserPositioningSetup, other.PulserPositioningSetup) && Equals(ReceiverPositioningSetup, other.ReceiverPositioningSetup);
        }

        public override bool Equals(object other)
        {
            return Equals(other as PhasedArrayProbeAssemblySetup);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing alike under the value-based Equals.
            return 0;
        }

        #endregion
    }
}
