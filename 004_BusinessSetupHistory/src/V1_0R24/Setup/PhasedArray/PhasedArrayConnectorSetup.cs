/*
 * Describes one phased-array connector: its identifier, the attached probe and adapter, pulse
 * safety, pulser voltage and element offset. Equals compares the scalar fields first and then the
 * probe and adapter objects.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.PhasedArray
{
    /// <summary>
    /// Two connectors with the same settings but different identifiers are not equal.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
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

            // The unqualified two-argument Equals calls are the static object.Equals. Two null
            // probes or adapters count as equal and one null does not; otherwise the probe's or
            // adapter's own Equals decides. The voltage must match within 1E-14.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1E-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var asPhasedArrayConnector = other as PhasedArrayConnectorSetup;
            return asPhasedArrayConnector != null && Equals(asPhasedArrayConnector);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
