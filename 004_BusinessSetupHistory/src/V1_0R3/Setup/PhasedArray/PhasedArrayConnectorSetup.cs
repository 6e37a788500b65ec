/*
 * Holds a connector identifier, the probe and adapter setups, a pulse safety flag, a pulser
 * voltage and an element offset, with value equality over all of them. Scalars compare exactly
 * except PulserVoltage, which matches within a 1e-14 tolerance. Probe and Adapter are compared
 * through their own Equals.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R3.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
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
            // Probe and Adapter use static object.Equals, so null matches only null.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 0.00000000000001) 
                   && ElementOffset == other.ElementOffset 
                   && Equals(Probe, other.Probe) 
                   && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            // A null argument or one of another type fails the as cast and yields false.
            var otherTyped = other as PhasedArrayConnectorSetup;
            if (otherTyped != null)
            {
                return Equals(otherTyped);
            }

            return false;
        }

        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
