/*
 * Describes one phased-array connector by its identifier, element offset, pulser voltage and pulse
 * safety flag, plus the probe and adapter set on it. Equality matches the scalar fields first and
 * then hands the nested probe and adapter to their own Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        /// <summary>
        /// PulserVoltage is matched within 1e-14, while the identifier, flag and element offset
        /// must be identical.
        /// </summary>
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

            // Probe and Adapter count as equal when both are null.
            return Identifier.Equals(other.Identifier) &&
                   PulseSafety.Equals(other.PulseSafety) &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset.Equals(other.ElementOffset) &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup pc && Equals(pc);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
