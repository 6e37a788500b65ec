/*
 * Describes one phased-array connector: its identifier, pulse safety flag, pulser voltage, element
 * offset, and the probe and adapter plugged into it. Equals checks the integer and flag fields
 * exactly, the voltage through Comparison.AreApproximatelyEqual with tolerance argument 1e-14, and
 * then the nested probe and adapter.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.PhasedArray
{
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Probe and Adapter go through static object.Equals, so two nulls match.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup otherConnector && Equals(otherConnector);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
