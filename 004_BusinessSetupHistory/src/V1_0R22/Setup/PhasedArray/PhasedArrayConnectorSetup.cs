/*
 * Represents one connector of a phased-array setup and compares two connectors field by field.
 * Identifier, PulseSafety and ElementOffset must match exactly, PulserVoltage must agree within
 * 1e-14, and the attached probe and adapter are compared through their own Equals methods.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.PhasedArray
{
    /// <summary>
    /// Connector configuration.
    /// </summary>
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

            const double epsilon = 1e-14;

            // The two-argument Equals calls resolve to static object.Equals. A Probe or Adapter
            // that is null on both sides matches, one that is null on only one side fails, and
            // otherwise the field's own Equals decides.
            return
                Identifier == other.Identifier &&
                PulseSafety == other.PulseSafety &&
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, epsilon) &&
                ElementOffset == other.ElementOffset &&
                Equals(Probe, other.Probe) &&
                Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            PhasedArrayConnectorSetup castOther = other as PhasedArrayConnectorSetup;
            return castOther != null && Equals(castOther);
        }

        public override int GetHashCode()
        { return base.GetHashCode(); }
    }
}
