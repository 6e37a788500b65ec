/*
 * Holds a connector's identifier, flag, voltage and offset plus references to a probe and an
 * adapter setup, and compares two connectors field by field: exactly for the integers and the
 * flag, with a 1E-14 tolerance argument for PulserVoltage, and through static object.Equals for
 * Probe and Adapter, which ends in their own Equals(object) overrides.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        #region member fields

        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;

        #endregion

        #region IEquatable implementation

        /// <summary>
        /// The chain compares Identifier first, so connectors with different identifiers are
        /// rejected before the nested probe and adapter comparisons run.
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

            // For Probe and Adapter, two nulls count as equal.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1E-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            var setup = other as PhasedArrayConnectorSetup;
            return setup != null && Equals(setup);
        }

        public override int GetHashCode() => base.GetHashCode();

        #endregion
    }
}
