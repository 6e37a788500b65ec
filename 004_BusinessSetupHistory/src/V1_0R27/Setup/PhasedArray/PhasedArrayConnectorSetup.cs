/*
 * Describes one connector: its numeric identifier, the probe and adapter attached to it, a pulse
 * safety flag, the pulser voltage and an element offset. Equals checks the scalar fields first and
 * the referenced probe and adapter last, so the nested comparisons run only once identifier, flag,
 * voltage (within 1E-14) and offset all match.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R27.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Probe and Adapter are compared through their own Equals methods, not by reference
        /// identity.
        /// </summary>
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
            else if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Probe and Adapter go through the static Equals, so null on either side is tolerated.
            return Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, epsilon: 1E-14)
                && ElementOffset == other.ElementOffset
                && Equals(Probe, other.Probe)
                && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return (other is PhasedArrayConnectorSetup element) && Equals(element);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
