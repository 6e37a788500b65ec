/*
 * Records one phased array connector: its identifier, pulser voltage, polarity and safety flag,
 * element offset, and the probe and adapter attached to it. Equality compares the plain fields
 * first, so a mismatch there ends the check before the nested probe and adapter comparisons run.
 */
using System;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;


namespace BusinessSetupHistory.V1_0R41.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;

        public PhasedArrayProbeSetup Probe;

        public PhasedArrayAdapterSetup Adapter;

        public bool PulseSafety;

        /// <summary>
        /// Compared within a tolerance of 1e-14, while every other plain field must match exactly.
        /// </summary>
        public double PulserVoltage;

        public PulserPolarity PulserPolarity;

        public uint ElementOffset;

        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // No == operator is defined on this class, so this is a reference check, and comparing
            // an instance with itself skips every field.
            if (this == other)
            {
                return true;
            }

            // Probe and Adapter may be null, because the static Equals handles null.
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
            var otherTyped = other as PhasedArrayConnectorSetup;
            return otherTyped != null && Equals(otherTyped);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
