/*
 * Holds one phased-array connector: an identifier, its attached probe and adapter, a pulse safety
 * flag, a pulser voltage and an element offset. Equality checks the scalars first and the nested
 * probe and adapter last. So the deeper comparisons run only when the cheap fields already match.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R38.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        public UInt32 Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public Boolean PulseSafety;
        public Double PulserVoltage;
        public UInt32 ElementOffset;

        public Boolean Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Probe and Adapter go through static Object.Equals: both null is
            // equal, one null is not.
            return Identifier == other.Identifier &&
                    PulseSafety == other.PulseSafety &&
                    Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) &&
                    ElementOffset == other.ElementOffset &&
                    Equals(Probe, other.Probe) &&
                    Equals(Adapter, other.Adapter);
        }

        public override Boolean Equals(Object other)
        {
            // A null or another type fails the as-cast and returns false without reaching the
            // typed Equals.
            var element = other as PhasedArrayConnectorSetup;
            return element != null && Equals(element);
        }

        public override Int32 GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
