/*
 * Describes one phased-array connector: its identifier, element offset, pulser voltage, pulse
 * safety flag, and the probe and adapter attached to it. Equality checks the scalars first,
 * passing PulserVoltage a tolerance of 1e-14. It then defers to the probe's and adapter's own
 * Equals, so two connectors match only when their attached setups also match by value.
 */
using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Public properties

        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;
        #endregion

        #region Equality members
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The static Equals treats two null probes or adapters as equal and one null as
            // unequal.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            // A null argument or an object of another type becomes null under as, and the method
            // returns false.
            PhasedArrayConnectorSetup connector = other as PhasedArrayConnectorSetup;
            return (!ReferenceEquals(connector, null) && this.Equals(connector));
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
