/*
 * Describes one phased-array connector with value equality: its identifier, pulser settings,
 * element offset, and the attached probe and adapter setups. Equals(object) casts and hands off to
 * the typed Equals.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.PhasedArray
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
        /// Connectors with identical settings but different identifiers are not equal.
        /// </summary>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Probe and Adapter go through the static object.Equals, which treats two nulls as
            // equal and otherwise calls their own virtual Equals. PulserVoltage is the only field
            // compared approximately.
            return
                Identifier == other.Identifier &&
                PulseSafety == other.PulseSafety &&
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) &&
                ElementOffset == other.ElementOffset &&
                Equals(Probe, other.Probe) &&
                Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var cmp = other as PhasedArrayConnectorSetup;
            return cmp != null && Equals(cmp);
        }

        public override int GetHashCode() => base.GetHashCode();
    }
}
