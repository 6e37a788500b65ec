/*
 * Describes one phased-array connector: its identifier, pulser settings, element offset, and the
 * probe and adapter attached to it, with value equality over all of them. The typed Equals checks
 * the scalar fields first and only then compares the attached probe and adapter.
 */
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R28.Setup.PhasedArray
{
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        public uint Identifier;

        public PhasedArrayProbeSetup Probe;

        public PhasedArrayAdapterSetup Adapter;

        public bool PulseSafety;

        public double PulserVoltage;

        public uint ElementOffset;

        /// <summary>
        /// Voltage matches within 1e-14.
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

            // Probe and Adapter go through static object.Equals, so two null references match and
            // one null fails. Otherwise the attached type's own Equals(object) decides.
            return Identifier == other.Identifier
                   && PulseSafety == other.PulseSafety
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && ElementOffset == other.ElementOffset
                   && Equals(Probe, other.Probe)
                   && Equals(Adapter, other.Adapter);
        }

        /// <summary>
        /// A null or other-typed argument fails the as cast and yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            PhasedArrayConnectorSetup phasedArrayConnectorSetup = other as PhasedArrayConnectorSetup;
            return phasedArrayConnectorSetup != null && Equals(phasedArrayConnectorSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
