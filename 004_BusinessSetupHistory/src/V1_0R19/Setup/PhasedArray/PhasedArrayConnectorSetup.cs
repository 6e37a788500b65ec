/*
 * Describes a connector by identifier, pulse safety flag, pulser voltage, element offset, and the
 * probe and adapter attached to it, compared member by member.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;

        #region Equals Interface

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            return this.Identifier == other.Identifier
                   && this.PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(this.PulserVoltage, other.PulserVoltage, 1E-14)
                   && this.ElementOffset == other.ElementOffset
                   && Equals(this.Probe, other.Probe)
                   && Equals(this.Adapter, other.Adapter);

        }

        public override bool Equals(object other)
        {
            if (other is PhasedArrayConnectorSetup element)
                return Equals(element);
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
