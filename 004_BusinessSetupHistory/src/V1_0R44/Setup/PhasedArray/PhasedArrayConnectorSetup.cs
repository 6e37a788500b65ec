/*
 * Holds one phased-array connector, with its identifier, probe, adapter and pulser settings, and
 * compares connectors by value. The scalar fields are checked first, with PulserVoltage compared
 * within a 1e-14 tolerance. The probe and adapter are compared only when all of those match.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public PulserPolarity PulserPolarity;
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

            // Probe and Adapter use the static object.Equals, so two nulls match and a single null
            // does not; otherwise their own Equals decides.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && PulserPolarity == other.PulserPolarity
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
