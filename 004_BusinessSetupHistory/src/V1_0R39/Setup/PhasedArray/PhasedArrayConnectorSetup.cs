/*
 * Describes one phased-array connector: its identifier, pulse safety flag, pulser voltage and
 * element offset, plus the probe and adapter attached to it. Equality compares the scalar fields
 * first, then hands the probe and adapter to their own equality.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R39.Setup.PhasedArray
{
    /// <summary>
    /// Two connectors that differ only in Identifier are not equal.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        #region Public Methods
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The static object.Equals calls for Probe and Adapter treat two nulls as equal and a
            // single null as unequal, and otherwise dispatch to those types' Equals(object)
            // overrides, which forward to their typed Equals.
            return (Identifier == other.Identifier)
                   && (PulseSafety == other.PulseSafety)
                   && (Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14))
                   && (ElementOffset == other.ElementOffset)
                   && (Equals(Probe, other.Probe))
                   && (Equals(Adapter, other.Adapter));
        }

        public override bool Equals(Object other)
        {
            PhasedArrayConnectorSetup toCompare = other as PhasedArrayConnectorSetup;
            return toCompare != null && Equals(toCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Public Fields
        public uint Identifier;
        public PhasedArrayProbeSetup Probe;
        public PhasedArrayAdapterSetup Adapter;
        public bool PulseSafety;
        public double PulserVoltage;
        public uint ElementOffset;
        #endregion
    }
}
