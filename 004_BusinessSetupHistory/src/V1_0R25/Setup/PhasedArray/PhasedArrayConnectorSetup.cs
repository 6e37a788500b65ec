using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.PhasedArray
{
    /// <summary>
    /// Connector to a phased array probe
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Probe connected to connector
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Adapter connected to connector
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Indicate if the probe is protected against high voltage pulses
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Pulsing voltage for all elements
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// Element index in the A-Scan
        /// </summary>
        public uint ElementOffset;

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals calls tolerate a null Probe or Adapter, and otherwise use
            // their overridden Equals. An adapter comparison descends into that adapter's own
            // connectors.
            return Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && ElementOffset == other.ElementOffset
                && Equals(Probe, other.Probe)
                && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other) => Equals(other as PhasedArrayConnectorSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
