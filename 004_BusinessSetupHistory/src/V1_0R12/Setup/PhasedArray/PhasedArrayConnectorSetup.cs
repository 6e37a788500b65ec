/*
 * Describes one phased-array connector: its identifier, the probe and adapter attached to it,
 * pulser voltage and safety flag, and an element offset. Two connectors are equal when the scalar
 * fields match, PulserVoltage within 1e-14, and the probe and adapter compare equal through their
 * own Equals.
 */
using BaseUtil.Net.Math;
using SetupHistoryConverter;
using System;

namespace BusinessSetupHistory.V1_0R12.Setup.PhasedArray
{
    [Setup("BusinessSetupHistory", "CND.PA.CONNECTOR", "PhasedArray")]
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

            // Probe and Adapter go through static object.Equals: null equals null, and one-sided
            // null is unequal.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && ElementOffset == other.ElementOffset
                   && Equals(Probe, other.Probe)
                   && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var otherSetup = other as PhasedArrayConnectorSetup;
            // Returns false for null or for any object that is not a PhasedArrayConnectorSetup,
            // then defers to the typed overload.
            return otherSetup != null && Equals(otherSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
