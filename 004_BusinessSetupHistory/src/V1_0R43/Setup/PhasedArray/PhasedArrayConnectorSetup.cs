/*
 * Describes one phased-array connector: an identifier, a probe, an adapter, a pulse safety flag,
 * the pulser voltage and polarity, and an element offset, with value equality.
 */
using System;

// ReSharper disable once CheckNamespace
namespace BusinessSetupHistory.V1_0R43.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup: IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public Enums.PulserPolarity PulserPolarity;
        public uint ElementOffset;

        /// <summary>
        /// The scalar fields are checked first, so the nested Probe and Adapter comparisons run
        /// only when all of the scalars match.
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

            // PulserVoltage may differ by up to 1e-14. Probe and Adapter may be null on either
            // side.
            return Identifier == other.Identifier
                && PulseSafety == other.PulseSafety
                && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                && PulserPolarity == other.PulserPolarity
                && ElementOffset == other.ElementOffset
                && Equals(Probe, other.Probe)
                && Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            // as yields null for any other type, so those arguments return false.
            var connectorSetup = other as PhasedArrayConnectorSetup;
            return connectorSetup != null && Equals(connectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
