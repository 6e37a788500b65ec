/*
 * Describes one phased-array connector: its identifier and element offset, its pulser settings,
 * and the probe and adapter attached to it. Equality covers all of these. Probe and Adapter
 * comparison is delegated to PhasedArrayProbeSetup and PhasedArrayAdapterSetup, so equal
 * connectors also have equal attached hardware descriptions all the way down.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R32.Setup.PhasedArray
{
    #region Class PhasedArrayConnectorSetup

    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Properties

        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;
        #endregion

        /// <summary>
        /// Identifier, PulseSafety and ElementOffset must match exactly, and PulserVoltage must
        /// fall within a 1e-14 tolerance.
        /// </summary>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // Probe and Adapter go through the static Equals, which allows null on either side.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            // A null or a foreign object yields false through the as cast.
            PhasedArrayConnectorSetup connector = other as PhasedArrayConnectorSetup;
            return connector != null && Equals(connector);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    #endregion
}
