/*
 * Describes one phased array connector: its identifier, the probe and adapter attached to it, a
 * pulse safety flag, the pulser voltage and an element offset. Equals compares the numbers and the
 * flag first, the voltage within 1e-14, and only then the probe and the adapter.
 */
using System;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R14.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;

        /// <summary>
        /// The two-argument Equals used below is the static object.Equals, which gives false when
        /// only one side is null and otherwise calls that object's own Equals.
        /// </summary>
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

            // Probe and Adapter may be null on both sides.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Math.Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other) => other is PhasedArrayConnectorSetup otherSetup && Equals(otherSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
