/*
 * Describes one connector: its identifier, the attached probe and adapter, pulse safety, pulser
 * voltage and element offset. Connectors are compared field by field, and the nested setups are
 * checked through their own equality.
 */
using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R35.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;

        public PhasedArrayProbeSetup Probe;

        public PhasedArrayAdapterSetup Adapter;

        public bool PulseSafety;

        /// <summary>
        /// Compared within a 1e-14 tolerance, unlike the exact integer and flag fields.
        /// </summary>
        public double PulserVoltage;

        public uint ElementOffset;

        /// <summary>
        /// The scalar fields are compared before Probe and Adapter, so a cheap mismatch returns
        /// before the nested comparisons run.
        /// </summary>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static Equals treats two null Probe or Adapter
            // values as equal and one null as unequal.
            return
                Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && ElementOffset == other.ElementOffset
                && Equals(Probe, other.Probe)
                && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup setup && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
