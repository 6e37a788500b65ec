/*
 * Describes one phased-array connector: its numeric identifier, element offset, pulser voltage,
 * polarity and safety flag, and the probe and adapter attached to it. Equals compares the scalar
 * fields exactly, except PulserVoltage, which uses a 1e-14 tolerance, and then defers to the
 * probe's and adapter's own Equals. An adapter holds its own connector lists, so comparing a
 * connector can recurse down through nested adapters.
 */
using System;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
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

            // Probe and Adapter go through static object.Equals, so two nulls match.
            return this.Identifier == other.Identifier
                   && this.PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(this.PulserVoltage, other.PulserVoltage, 0.00000000000001)
                   && this.PulserPolarity == other.PulserPolarity
                   && this.ElementOffset == other.ElementOffset
                   && Equals(this.Probe, other.Probe)
                   && Equals(this.Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup otherSetup && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Identifier is checked first, so connectors with different identifiers are rejected
        /// before any nested probe or adapter is examined.
        /// </summary>
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public PulserPolarity PulserPolarity;
        public uint ElementOffset;
    }
}
