using System;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.PhasedArray
{
    /// <summary>
    /// Channel Connector Setup for a phased array instrument.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// The connector identifier attribute.
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// The probe setup.
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// The adapter setup.
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Gets or sets a value indicating whether the transmission is safe.
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Gets or sets the pulser voltage.
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// Gets or sets the element offset.
        /// </summary>
        public uint ElementOffset;

        /// <summary>
        /// Two connectors that differ only in Identifier are not equal.
        /// </summary>
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Probe and Adapter go through static object.Equals. Two nulls are equal, a single
            // null is not, and otherwise their own Equals decides.
            return
                Identifier == other.Identifier &&
                PulseSafety == other.PulseSafety &&
                Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                ElementOffset == other.ElementOffset &&
                Equals(Probe, other.Probe) &&
                Equals(Adapter, other.Adapter);
        }

        public override bool Equals(object other)
        {
            return other is PhasedArrayConnectorSetup phasedArrayConnectorSetup && Equals(phasedArrayConnectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
