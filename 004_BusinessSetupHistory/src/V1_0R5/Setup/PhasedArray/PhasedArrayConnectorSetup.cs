/*
 * Describes one phased-array connector by its identifier, the probe and adapter setups plugged
 * into it, pulser safety and voltage, and an element offset, and compares two connectors by value.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Descriptors
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;

        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;
        #endregion

        #region Public methods
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Scalar fields are checked first, so a cheap mismatch ends the comparison before the
            // probe and adapter setups are compared. Those two go through the static
            // object.Equals: two nulls match, one null does not, and otherwise the setup's own
            // Equals(object) decides.
            return Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && ElementOffset == other.ElementOffset
                && Equals(Probe, other.Probe)
                && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var setup = other as PhasedArrayConnectorSetup;

            return setup != null && Equals(setup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
