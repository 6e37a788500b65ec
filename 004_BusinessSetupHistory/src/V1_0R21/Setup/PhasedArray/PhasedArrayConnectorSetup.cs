/*
 * Records one phased-array connector (identifier, attached probe and adapter, pulse safety, pulser
 * voltage and element offset) and compares two connectors by value over all of these.
 */
using System;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>       
    {
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;

        #region IEquatable<PhasedArrayConnectorSetup> implementation
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The cheap scalar checks come first, so a different identifier stops the comparison
            // before the probe and adapter are compared. Equals(Probe, other.Probe) is the static
            // object.Equals: two nulls match, a null never matches a set value, and otherwise the
            // probe's own Equals decides. PulserVoltage must match within 1e-14.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
            BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                         ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object other)
        {
            var otherAsPhasedArrayConnectorSetup = other as PhasedArrayConnectorSetup;
            return otherAsPhasedArrayConnectorSetup != null && this.Equals(otherAsPhasedArrayConnectorSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
