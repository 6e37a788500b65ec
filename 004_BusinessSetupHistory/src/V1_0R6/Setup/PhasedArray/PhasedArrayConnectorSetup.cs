using System;
 using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.PhasedArray
{
    /// <summary>
    /// Represent a phased array connector setup
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Phased array connector identifier
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Phased array probe object
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Phased array adapter object
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Pulse safety
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Pulser Voltage
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// Element Offset
        /// </summary>
        public uint ElementOffset;

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="PhasedArrayConnectorSetup"/>, the two instances must be the same <see cref="Identifier"/>, <see cref="PulseSafety"/>, <see cref="PulserVoltage"/>, <see cref="ElementOffset"/>, <see cref="Probe"/>
        /// and <see cref="Adapter"/>
        /// </remarks>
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

            // Probe and Adapter go through the static object.Equals: two nulls are equal, one null
            // is not, and otherwise their own Equals decides.
            // PulserVoltage allows a 1e-14 difference, while ElementOffset must match exactly.
            return this.Identifier == other.Identifier &&
                    this.PulseSafety == other.PulseSafety &&
                    Comparison.AreApproximatelyEqual(this.PulserVoltage, other.PulserVoltage, 1e-14) &&
                    this.ElementOffset == other.ElementOffset &&
                    Equals(this.Probe, other.Probe) &&
                    Equals(this.Adapter, other.Adapter);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object other)
        {
            // A null argument, or one that is not a connector, fails the as cast and compares
            // unequal without reaching the typed Equals.
            var phasedArrayConnectorSetup = other as PhasedArrayConnectorSetup;
            return phasedArrayConnectorSetup != null && Equals(phasedArrayConnectorSetup);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="PhasedArrayConnectorSetup"/>.</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
