using System;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
{
    /// <summary>
    /// Connectors that differ only by Identifier are not equal.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;       // May seem useless since connector are within this adapter but we need this reference for future reference in setup conversion.. Adding it this way, In the conversion I would be able to get the adapter since I got the connectors.
        public bool PulseSafety;
        public double PulserVoltage;                  // Volts
        public uint ElementOffset;                    // The first element of this connector is derivated from all other adapter connector. The probe's element start at 0. When no other connectors, it is gonna be 0.

        /// <summary>
        /// Probe and Adapter go through object.Equals, so two nulls count as equal. Adapter uses
        /// its own Equals, which compares its connector lists in turn.
        /// </summary>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var otherCompare = other as PhasedArrayConnectorSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
