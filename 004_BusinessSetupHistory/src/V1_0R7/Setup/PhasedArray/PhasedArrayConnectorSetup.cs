namespace BusinessSetupHistory.V1_0R7.Setup.PhasedArray
{
    using System;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a phased array connector setup
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Setup of phased array probe connected to the connector
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Setup of phased array adapter connected to the connector
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Indicates wether or not the pulse safety is engaged
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Voltage of the pulse
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// Offset to subtract to determine the polarity of an element
        /// </summary>
        public uint ElementOffset;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // The voltage is compared within 1e-14. Probe and Adapter go through the static
            // object.Equals, so null on both sides matches.
            return Identifier == other.Identifier &&
                   PulseSafety == other.PulseSafety &&
                   Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset &&
                   Equals(Probe, other.Probe) &&
                   Equals(Adapter, other.Adapter);
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
        public override bool Equals(object other)
        {
            var otherAdapter = other as PhasedArrayConnectorSetup;
            // The cast yields null for other types, and the typed overload is reached only for a
            // real instance.
            return otherAdapter != null && Equals(otherAdapter);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
